// Stand-in for the GOG Galaxy SDK's ILeaderboardRetrieveListener: the callbacks of single leaderboard retrieval.
namespace Galaxy.Api
{
    public abstract class ILeaderboardRetrieveListener : IGalaxyListener
    {
        public enum FailureReason
        {
        }

        public abstract void OnLeaderboardRetrieveSuccess(string name);
        public abstract void OnLeaderboardRetrieveFailure(string name, FailureReason failureReason);
    }
}
