// Stand-in for the GOG Galaxy SDK's IFriends: the local user has no friends; the list is reported on the next ProcessData.
using System.Collections.Generic;

namespace Galaxy.Api
{
    public class IFriends
    {
        private readonly List<GalaxyID> m_friends = new List<GalaxyID>();

        public void RequestFriendList()
        {
            GalaxyInstance.Post<IFriendListListener>(ListenerType.FRIEND_LIST_RETRIEVE, listener => listener.OnFriendListRetrieveSuccess());
        }

        public uint GetFriendCount()
        {
            return (uint)m_friends.Count;
        }

        public GalaxyID GetFriendByIndex(uint index)
        {
            return m_friends[(int)index];
        }

        public string GetFriendPersonaName(GalaxyID userID)
        {
            return userID == GalaxyInstance.User().GetGalaxyID() ? IUser.LOCAL_PERSONA_NAME : string.Empty;
        }
    }
}
