// Stand-in for the GOG Galaxy SDK's ILeaderboardEntriesRetrieveListener: the callbacks of leaderboard entries retrieval.
namespace Galaxy.Api
{
    public abstract class ILeaderboardEntriesRetrieveListener : IGalaxyListener
    {
        public enum FailureReason
        {
            FAILURE_REASON_NOT_FOUND,
        }

        public abstract void OnLeaderboardEntriesRetrieveSuccess(string name, uint entryCount);
        public abstract void OnLeaderboardEntriesRetrieveFailure(string name, FailureReason failureReason);
    }
}
