// Stand-in for Unity's Cursor and CursorMode: the cursor image and visibility are only stored.
namespace UnityEngine
{
    public enum CursorMode
    {
        Auto = 0,
        ForceSoftware = 1
    }

    public sealed class Cursor
    {
        private static bool s_visible = true;

        internal static Texture2D s_texture;
        internal static Vector2 s_hotspot;
        internal static CursorMode s_mode;

        public static bool visible
        {
            get { return s_visible; }
            set { s_visible = value; }
        }

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            s_texture = texture;
            s_hotspot = hotspot;
            s_mode = cursorMode;
        }
    }
}
