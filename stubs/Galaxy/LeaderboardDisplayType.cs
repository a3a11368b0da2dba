// Stand-in for the GOG Galaxy SDK's LeaderboardDisplayType: how a leaderboard's scores are shown.
namespace Galaxy.Api
{
    public enum LeaderboardDisplayType
    {
        LEADERBOARD_DISPLAY_TYPE_NONE,
        LEADERBOARD_DISPLAY_TYPE_NUMBER,
        LEADERBOARD_DISPLAY_TYPE_TIME_SECONDS,
        LEADERBOARD_DISPLAY_TYPE_TIME_MILLISECONDS,
    }
}
