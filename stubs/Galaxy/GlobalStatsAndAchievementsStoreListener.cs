// Stand-in for the GOG Galaxy SDK's GlobalStatsAndAchievementsStoreListener: an IStatsAndAchievementsStoreListener that registers itself when built and unregisters on Dispose.
namespace Galaxy.Api
{
}
