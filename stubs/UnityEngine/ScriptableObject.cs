// Stand-in for Unity's ScriptableObject: a data asset whose Awake and OnEnable run when it is created or loaded.
using System;

namespace UnityEngine
{
    public class ScriptableObject : Object
    {
        internal void RunAwakeAndEnable()
        {
            Lifecycle.Call(Lifecycle.FindMethod(GetType(), "Awake"), this, null);
            Lifecycle.Call(Lifecycle.FindMethod(GetType(), "OnEnable"), this, null);
        }

        internal override void DestroyNow()
        {
            Lifecycle.Call(Lifecycle.FindMethod(GetType(), "OnDisable"), this, null);
            Lifecycle.Call(Lifecycle.FindMethod(GetType(), "OnDestroy"), this, null);
            base.DestroyNow();
        }
    }
}
