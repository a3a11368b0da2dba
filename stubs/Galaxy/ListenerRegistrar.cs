// Stand-in for the GOG Galaxy SDK's ListenerRegistrar: keeps the listeners registered for each listener type.
using System.Collections.Generic;

namespace Galaxy.Api
{
    public class ListenerRegistrar
    {
        public enum GalaxyListenerType
        {
            FRIEND_LIST_RETRIEVE = ListenerType.FRIEND_LIST_RETRIEVE,

            LEADERBOARDS_RETRIEVE = ListenerType.LEADERBOARDS_RETRIEVE,
            LEADERBOARD_RETRIEVE = ListenerType.LEADERBOARD_RETRIEVE,
            LEADERBOARD_ENTRIES_RETRIEVE = ListenerType.LEADERBOARD_ENTRIES_RETRIEVE,
            LEADERBOARD_SCORE_UPDATE = ListenerType.LEADERBOARD_SCORE_UPDATE,
        }

        private readonly Dictionary<ListenerType, List<IGalaxyListener>> m_listeners = new Dictionary<ListenerType, List<IGalaxyListener>>();

        public void Register(ListenerType listenerType, IGalaxyListener listener)
        {
            List<IGalaxyListener> list;
            if (!m_listeners.TryGetValue(listenerType, out list))
            {
                list = new List<IGalaxyListener>();
                m_listeners.Add(listenerType, list);
            }
            if (!list.Contains(listener))
            {
                list.Add(listener);
            }
        }

        public void Register(GalaxyListenerType listenerType, IGalaxyListener listener)
        {
            Register((ListenerType)listenerType, listener);
        }

        internal List<T> Listeners<T>(ListenerType listenerType) where T : class
        {
            List<T> result = new List<T>();
            List<IGalaxyListener> list;
            if (m_listeners.TryGetValue(listenerType, out list))
            {
                foreach (IGalaxyListener listener in list)
                {
                    T typed = listener as T;
                    if (typed != null)
                    {
                        result.Add(typed);
                    }
                }
            }
            return result;
        }
    }
}
