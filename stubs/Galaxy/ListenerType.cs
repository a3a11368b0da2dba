// Stand-in for the GOG Galaxy SDK's ListenerType: the kinds of listeners the ListenerRegistrar keeps.
namespace Galaxy.Api
{
    public enum ListenerType
    {
        AUTH,
        FRIEND_LIST_RETRIEVE,
        LEADERBOARDS_RETRIEVE,
        LEADERBOARD_RETRIEVE,
        LEADERBOARD_ENTRIES_RETRIEVE,
        LEADERBOARD_SCORE_UPDATE,
    }
}
