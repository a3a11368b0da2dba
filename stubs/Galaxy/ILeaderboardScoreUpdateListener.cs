// Stand-in for the GOG Galaxy SDK's ILeaderboardScoreUpdateListener: the callbacks of leaderboard score update.
namespace Galaxy.Api
{
    public abstract class ILeaderboardScoreUpdateListener : IGalaxyListener
    {
        public enum FailureReason
        {
            FAILURE_REASON_NO_IMPROVEMENT,
        }

        public abstract void OnLeaderboardScoreUpdateSuccess(string name, int score, uint oldRank, uint newRank);
        public abstract void OnLeaderboardScoreUpdateFailure(string name, int score, FailureReason failureReason);
    }
}
