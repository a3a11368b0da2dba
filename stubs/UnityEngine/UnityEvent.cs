// Stand-in for Unity's UnityEvent: serializable; its listeners are set in scenes the source does not have, so Invoke calls none.
using System;

namespace UnityEngine.Events
{
    [Serializable]
    public class UnityEvent
    {
        public void Invoke()
        {
        }
    }
}
