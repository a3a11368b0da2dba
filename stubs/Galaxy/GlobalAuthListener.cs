// Stand-in for the GOG Galaxy SDK's GlobalAuthListener: an IAuthListener that registers itself when built.
namespace Galaxy.Api
{
    public abstract class GlobalAuthListener : IAuthListener
    {
        protected GlobalAuthListener()
        {
            GalaxyInstance.ListenerRegistrar().Register(ListenerType.AUTH, this);
        }
    }
}
