// Stand-in for the GOG Galaxy SDK's IStatsAndAchievementsStoreListener: the callbacks of stats and achievements storing.
namespace Galaxy.Api
{
    public abstract class IStatsAndAchievementsStoreListener : IGalaxyListener
    {
        public enum FailureReason
        {
            FAILURE_REASON_UNDEFINED,
            FAILURE_REASON_CONNECTION_FAILURE,
        }

        public abstract void OnUserStatsAndAchievementsStoreSuccess();
        public abstract void OnUserStatsAndAchievementsStoreFailure(FailureReason failureReason);
    }
}
