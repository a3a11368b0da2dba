// Stand-in for the GOG Galaxy SDK's GlobalLeaderboardScoreUpdateListener: an ILeaderboardScoreUpdateListener that registers itself when built and unregisters on Dispose.
namespace Galaxy.Api
{
    public abstract class GlobalLeaderboardScoreUpdateListener : ILeaderboardScoreUpdateListener
    {
        protected GlobalLeaderboardScoreUpdateListener()
        {
            GalaxyInstance.ListenerRegistrar().Register(ListenerType.LEADERBOARD_SCORE_UPDATE, this);
        }

        public override void Dispose()
        {
            GalaxyInstance.ListenerRegistrar().Unregister(ListenerType.LEADERBOARD_SCORE_UPDATE, this);
            base.Dispose();
        }
    }
}
