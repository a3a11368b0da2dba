// Stand-in for the GOG Galaxy SDK's ILeaderboardRetrieveListener: the callbacks of single leaderboard retrieval.
namespace Galaxy.Api
{
    public abstract class ILeaderboardRetrieveListener : IGalaxyListener
    {
        public enum FailureReason
        {
            FAILURE_REASON_UNDEFINED,
            FAILURE_REASON_CONNECTION_FAILURE,
        }

        public abstract void OnLeaderboardRetrieveSuccess(string name);
        public abstract void OnLeaderboardRetrieveFailure(string name, FailureReason failureReason);
    }
}
