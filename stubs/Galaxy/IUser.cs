// Stand-in for the GOG Galaxy SDK's IUser: a local sign-in that always succeeds, reported on the next ProcessData.
namespace Galaxy.Api
{
    public class IUser
    {
        internal const ulong LOCAL_USER_ID = 1;
        internal const string LOCAL_PERSONA_NAME = "Player";

        private bool m_signedIn;

        public void SignIn()
        {
            GalaxyInstance.Post(delegate { m_signedIn = true; });
            GalaxyInstance.Post<IAuthListener>(ListenerType.AUTH, listener => listener.OnAuthSuccess());
        }

        public bool IsLoggedOn()
        {
            return m_signedIn;
        }

        public GalaxyID GetGalaxyID()
        {
            return new GalaxyID(LOCAL_USER_ID);
        }
    }
}
