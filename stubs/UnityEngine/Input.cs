// Stand-in for Unity's Input: keys, mouse buttons and mouse position as set through StandIn's setters.
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Input
    {
        private struct ButtonState
        {
            public bool Held;
            public int ChangeFrame;
        }

        private static readonly Dictionary<KeyCode, ButtonState> s_keys = new Dictionary<KeyCode, ButtonState>();
        private static readonly Dictionary<int, ButtonState> s_mouseButtons = new Dictionary<int, ButtonState>();
        private static Vector3 s_mousePosition;

        public static Vector3 mousePosition
        {
            get { return s_mousePosition; }
        }

        public static bool GetKey(KeyCode key)
        {
            return Held(s_keys, key);
        }

        public static bool GetKeyDown(KeyCode key)
        {
            return ChangedThisFrame(s_keys, key, true);
        }

        public static bool GetMouseButton(int button)
        {
            return Held(s_mouseButtons, button);
        }

        public static bool GetMouseButtonDown(int button)
        {
            return ChangedThisFrame(s_mouseButtons, button, true);
        }

        public static bool GetMouseButtonUp(int button)
        {
            return ChangedThisFrame(s_mouseButtons, button, false);
        }

        private static bool Held<TKey>(Dictionary<TKey, ButtonState> states, TKey key)
        {
            ButtonState state;
            return states.TryGetValue(key, out state) && state.Held;
        }

        private static bool ChangedThisFrame<TKey>(Dictionary<TKey, ButtonState> states, TKey key, bool held)
        {
            ButtonState state;
            return states.TryGetValue(key, out state) && state.Held == held && state.ChangeFrame == Time.frameCount;
        }

        private static void Set<TKey>(Dictionary<TKey, ButtonState> states, TKey key, bool held)
        {
            if (Held(states, key) == held)
            {
                return;
            }
            ButtonState state;
            state.Held = held;
            state.ChangeFrame = Time.frameCount + 1;
            states[key] = state;
        }

        internal static void Reset()
        {
            s_keys.Clear();
            s_mouseButtons.Clear();
            s_mousePosition = new Vector3(0f, 0f, 0f);
        }
    }
}
