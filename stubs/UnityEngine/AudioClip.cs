// Stand-in for Unity's AudioClip: a named placeholder with a length in seconds and no samples.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip()
        {
        }

        public float length { get; internal set; }
    }
}
