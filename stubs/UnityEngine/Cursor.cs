// Stand-in for Unity's Cursor and CursorMode: SetCursor only stores the image, hotspot and mode.
namespace UnityEngine
{
    public enum CursorMode
    {
        ForceSoftware = 1
    }

    public sealed class Cursor
    {
        internal static Texture2D s_texture;
        internal static Vector2 s_hotspot;
        internal static CursorMode s_mode;

        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
            s_texture = texture;
            s_hotspot = hotspot;
            s_mode = cursorMode;
        }
    }
}
