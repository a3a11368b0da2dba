// Stand-in for the GOG Galaxy SDK's GlobalLeaderboardScoreUpdateListener: an ILeaderboardScoreUpdateListener that registers itself when built.
namespace Galaxy.Api
{
    public abstract class GlobalLeaderboardScoreUpdateListener : ILeaderboardScoreUpdateListener
    {
        protected GlobalLeaderboardScoreUpdateListener()
        {
            GalaxyInstance.ListenerRegistrar().Register(ListenerType.LEADERBOARD_SCORE_UPDATE, this);
        }
    }
}
