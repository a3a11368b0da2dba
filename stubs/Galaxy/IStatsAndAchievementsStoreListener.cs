// Stand-in for the GOG Galaxy SDK's IStatsAndAchievementsStoreListener: the callbacks of stats and achievements storing.
namespace Galaxy.Api
{
    public abstract class IStatsAndAchievementsStoreListener : IGalaxyListener
    {
        public abstract void OnUserStatsAndAchievementsStoreSuccess();
    }
}
