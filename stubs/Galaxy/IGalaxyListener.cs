// Stand-in for the GOG Galaxy SDK's IGalaxyListener: the base of every listener given to the ListenerRegistrar.
namespace Galaxy.Api
{
    public abstract class IGalaxyListener
    {
    }
}
