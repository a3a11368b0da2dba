// Stand-in for the GOG Galaxy SDK's GlobalAuthListener: an IAuthListener that registers itself when built and unregisters on Dispose.
namespace Galaxy.Api
{
    public abstract class GlobalAuthListener : IAuthListener
    {
        protected GlobalAuthListener()
        {
            GalaxyInstance.ListenerRegistrar().Register(ListenerType.AUTH, this);
        }

        public override void Dispose()
        {
            GalaxyInstance.ListenerRegistrar().Unregister(ListenerType.AUTH, this);
            base.Dispose();
        }
    }
}
