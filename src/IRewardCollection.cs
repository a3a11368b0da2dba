/*
 * Indexed, countable list of rewards that can grant every reward at once.
 */
using System.Collections.Generic;

public interface IRewardCollection : IEnumerable<IReward>
{
    int Count { get; }
    IReward this[int i] { get; }

    void GiveAll();
}
