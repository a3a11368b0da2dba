// Stand-in for the GOG Galaxy SDK's GlobalStatsAndAchievementsStoreListener: an IStatsAndAchievementsStoreListener that registers itself when built and unregisters on Dispose.
namespace Galaxy.Api
{
    public abstract class GlobalStatsAndAchievementsStoreListener : IStatsAndAchievementsStoreListener
    {
        protected GlobalStatsAndAchievementsStoreListener()
        {
            GalaxyInstance.ListenerRegistrar().Register(ListenerType.STATS_AND_ACHIEVEMENTS_STORE, this);
        }

        public override void Dispose()
        {
            GalaxyInstance.ListenerRegistrar().Unregister(ListenerType.STATS_AND_ACHIEVEMENTS_STORE, this);
            base.Dispose();
        }
    }
}
