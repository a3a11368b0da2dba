// Stand-in for Unity's AudioClip: a named placeholder, 0 seconds long, with no samples.
namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        internal AudioClip()
        {
        }

        public float length
        {
            get { return 0f; }
        }
    }
}
