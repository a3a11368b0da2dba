// Stand-in for the GOG Galaxy SDK's IAuthListener: the callbacks of sign-in.
namespace Galaxy.Api
{
    public abstract class IAuthListener : IGalaxyListener
    {
        public enum FailureReason
        {
        }

        public abstract void OnAuthSuccess();
        public abstract void OnAuthFailure(FailureReason failureReason);
        public abstract void OnAuthLost();
    }
}
