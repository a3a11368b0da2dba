// Stand-in for the GOG Galaxy SDK's GlobalLeaderboardEntriesRetrieveListener: an ILeaderboardEntriesRetrieveListener that registers itself when built.
namespace Galaxy.Api
{
    public abstract class GlobalLeaderboardEntriesRetrieveListener : ILeaderboardEntriesRetrieveListener
    {
        protected GlobalLeaderboardEntriesRetrieveListener()
        {
            GalaxyInstance.ListenerRegistrar().Register(ListenerType.LEADERBOARD_ENTRIES_RETRIEVE, this);
        }
    }
}
