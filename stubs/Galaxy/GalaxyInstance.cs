// Stand-in for the GOG Galaxy SDK's GalaxyInstance: the local entry point; ProcessData delivers the pending listener calls, Shutdown drops the session's data.
using System;
using System.Collections.Generic;

namespace Galaxy.Api
{
    /// <summary>
    /// Init ignores its client id and secret and does nothing in this stub, whereas the Galaxy
    /// SDK's Init starts the library that its other calls need first; here the other calls work
    /// without it.
    /// </summary>
    public static class GalaxyInstance
    {
        private static readonly Galaxy.Api.ListenerRegistrar s_registrar = new Galaxy.Api.ListenerRegistrar();
        private static IUser s_user = new IUser();
        private static IFriends s_friends = new IFriends();
        private static IStats s_stats = new IStats();
        private static readonly List<Action> s_pending = new List<Action>();

        public static void Init(string clientID, string clientSecret)
        {
        }

        public static void Shutdown()
        {
            s_pending.Clear();
            s_user = new IUser();
            s_friends = new IFriends();
            s_stats = new IStats();
        }

        public static void ProcessData()
        {
            Action[] calls = s_pending.ToArray();
            s_pending.Clear();
            foreach (Action call in calls)
            {
                call();
            }
        }

        public static Galaxy.Api.ListenerRegistrar ListenerRegistrar()
        {
            return s_registrar;
        }

        public static IUser User()
        {
            return s_user;
        }

        public static IFriends Friends()
        {
            return s_friends;
        }

        public static IStats Stats()
        {
            return s_stats;
        }

        internal static void Post(Action call)
        {
            s_pending.Add(call);
        }

        internal static void Post<T>(ListenerType listenerType, Action<T> call) where T : class
        {
            Post(delegate
            {
                foreach (T listener in s_registrar.Listeners<T>(listenerType))
                {
                    call(listener);
                }
            });
        }
    }
}
