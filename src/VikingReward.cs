/*
 * Adds the given viking data to the party's pool and requests a party save; nothing is shown on
 * the reward screen.
 */
using UnityEngine;

public class VikingReward : IReward
{
  private IVikingData _viking;

  public VikingReward(IVikingData viking)
  {
    _viking = viking;
  }

  #region IReward implementation

  public void Give()
  {
    PartyManager.Party.AddVikingToPool(_viking);
    PartyManager.RequestSave();
  }

  public string Description { get { return "VikingReward:" + _viking; } }

  #endregion
}
