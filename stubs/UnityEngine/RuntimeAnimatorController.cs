// Stand-in for Unity's RuntimeAnimatorController: a named placeholder for an Animator's controller asset.
namespace UnityEngine
{
    public class RuntimeAnimatorController : Object
    {
        internal RuntimeAnimatorController()
        {
        }
    }
}
