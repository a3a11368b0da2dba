// Stand-in for the GOG Galaxy SDK's ILeaderboardsRetrieveListener: the callbacks of leaderboard definitions retrieval.
namespace Galaxy.Api
{
    public abstract class ILeaderboardsRetrieveListener : IGalaxyListener
    {
        public enum FailureReason
        {
        }

        public abstract void OnLeaderboardsRetrieveSuccess();
        public abstract void OnLeaderboardsRetrieveFailure(FailureReason failureReason);
    }
}
