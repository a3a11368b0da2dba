// Stand-in for Unity's Screen: a fixed 1920x1080 display at 96 dpi.
namespace UnityEngine
{
    public sealed class Screen
    {
        public static int width
        {
            get { return 1920; }
        }

        public static int height
        {
            get { return 1080; }
        }

        public static float dpi
        {
            get { return 96f; }
        }
    }
}
