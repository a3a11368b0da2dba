// Stand-in for the GOG Galaxy SDK's LeaderboardDisplayType: how a leaderboard's scores are shown.
namespace Galaxy.Api
{
}
