/*
 * Grants one random hat per listed rank, building each with Hat.Random, adding it to HatManager
 * and showing it on the reward screen, walking the ranks from last to first.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class HatValhallaReward : IReward
{
  private List<int> _ranks;
  private List<int> _chances;

  public HatValhallaReward(IEnumerable<int> ranks, IEnumerable<int> upgradeChance)
  {
    _ranks = new List<int>(ranks);
    _chances = upgradeChance != null ? new List<int>(upgradeChance) : new List<int>();
  }

  #region IReward implementation

  public void Give()
  {
    for (int i = _ranks.Count - 1; i >= 0; i--)
    {
      int rank = _ranks[i];
      // Ranks past the end of the chance list keep their value; otherwise a false GameDice.Predict
      // on that index's chance lowers it by one, e.g. ranks {3,1} with chances {50}: rank 1 stays,
      // rank 3 becomes 2 on a false result.
      if (i < _chances.Count && !GameDice.Predict(_chances[i], "Hat Reward"))
        rank -= 1;

      if (rank <= 0)
        continue;

      // make one for this rank and insert
      Hat hat = Hat.Random(rank);
      HatManager.Add(hat);
      RewardScreen.Notify(hat);
    }
  }

  public string Description { get { return "HatValhallaReward: ranks:{" + string.Join(",", _ranks.ConvertAll(i => i.ToString()).ToArray()) + "} chances:{" + string.Join(",", _chances.ConvertAll(i => i.ToString() + "%").ToArray()) + "}"; } }

  #endregion
}
