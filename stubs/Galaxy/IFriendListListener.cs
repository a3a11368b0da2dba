// Stand-in for the GOG Galaxy SDK's IFriendListListener: the callbacks of friend list retrieval.
namespace Galaxy.Api
{
    public abstract class IFriendListListener : IGalaxyListener
    {
        public enum FailureReason
        {
        }

        public abstract void OnFriendListRetrieveSuccess();
        public abstract void OnFriendListRetrieveFailure(FailureReason failureReason);
    }
}
