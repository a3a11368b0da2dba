/*
 * Ordered list of a mission's rewards. GiveAll resets the reward screen's data, then gives each
 * reward in list order and logs it.
 */
using System.Collections.Generic;
using System.Collections;
using UnityEngine;
public class RewardsCollection : IRewardCollection
{
    List<IReward> _rewards = new List<IReward>();

    /// <summary>
    /// The non-generic enumerator reuses the typed one, so both walk the same list.
    /// </summary>
    IEnumerator IEnumerable.GetEnumerator()
    {
        return this.GetEnumerator();
    }

    /// <summary>
    /// Rewards stay in the list after being given, so a second call gives them all again.
    /// </summary>
    public void GiveAll()
    {
        RewardScreen.ResetData();
        for (int i = 0; i < _rewards.Count; i++)
        {
            IReward reward = _rewards[i];
            reward.Give();
			Debug.Log("Give - " + reward + "\n" + reward.Description);
        }
    }

    public int Count { get { return _rewards.Count; } }

    public void Add(IReward reward)
    {
        _rewards.Add(reward);
    }

    public void AddRange(IEnumerable<IReward> rewards)
    {
        _rewards.AddRange(rewards);
    }

    public void Remove(IReward reward)
    {
        _rewards.Remove(reward);
    }

    public void RemoveAt(int i)
    {
        _rewards.RemoveAt(i);
    }

    public void Clear()
    {
        _rewards.Clear();
    }

    public IReward this[int i]
    {
        get { return _rewards[i]; }
    }

    public IEnumerator<IReward> GetEnumerator()
    {
        return _rewards.GetEnumerator();
    }
}
