// Stand-in for the GOG Galaxy SDK's LeaderboardSortMethod: whether a higher or a lower score ranks first.
namespace Galaxy.Api
{
    public enum LeaderboardSortMethod
    {
        LEADERBOARD_SORT_METHOD_ASCENDING,
        LEADERBOARD_SORT_METHOD_DESCENDING,
    }
}
