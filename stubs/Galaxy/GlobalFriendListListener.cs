// Stand-in for the GOG Galaxy SDK's GlobalFriendListListener: an IFriendListListener that registers itself when built.
namespace Galaxy.Api
{
    public abstract class GlobalFriendListListener : IFriendListListener
    {
        protected GlobalFriendListListener()
        {
            GalaxyInstance.ListenerRegistrar().Register(ListenerType.FRIEND_LIST_RETRIEVE, this);
        }
    }
}
