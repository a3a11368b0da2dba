// Stand-in for the GOG Galaxy SDK's GlobalLeaderboardsRetrieveListener: an ILeaderboardsRetrieveListener that registers itself when built.
namespace Galaxy.Api
{
    public abstract class GlobalLeaderboardsRetrieveListener : ILeaderboardsRetrieveListener
    {
        protected GlobalLeaderboardsRetrieveListener()
        {
            GalaxyInstance.ListenerRegistrar().Register(ListenerType.LEADERBOARDS_RETRIEVE, this);
        }
    }
}
