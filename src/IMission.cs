/// <summary>
/// Mission objectives and rewards; Start takes a run and triggers, and Finish ends the mission.
/// </summary>
public interface IMission
{
    IConditionsCollection Objectives { get; }
    IRewardCollection Rewards { get; }
    IPlaythrough Playthrough { get; }

    string CodeName { get; }

    IMissionEvents Events { get; }

    void Start(IRun run, IMissionTriggers triggers);
    void Finish();
}
