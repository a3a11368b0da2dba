// Stand-in for the GOG Galaxy SDK's GlobalLeaderboardRetrieveListener: an ILeaderboardRetrieveListener that registers itself when built.
namespace Galaxy.Api
{
    public abstract class GlobalLeaderboardRetrieveListener : ILeaderboardRetrieveListener
    {
        protected GlobalLeaderboardRetrieveListener()
        {
            GalaxyInstance.ListenerRegistrar().Register(ListenerType.LEADERBOARD_RETRIEVE, this);
        }
    }
}
