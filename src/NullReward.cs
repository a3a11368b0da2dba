/*
 * Reward that grants nothing and has an empty description.
 */
using UnityEngine;

public class NullReward : IReward
{
  #region IReward implementation

  public void Give()
  {

  }

  public string Description { get { return string.Empty; } }

  #endregion
}
