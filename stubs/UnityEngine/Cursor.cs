// Stand-in for Unity's Cursor and CursorMode: SetCursor shows nothing.
namespace UnityEngine
{
    public enum CursorMode
    {
        ForceSoftware = 1
    }

    public sealed class Cursor
    {
        public static void SetCursor(Texture2D texture, Vector2 hotspot, CursorMode cursorMode)
        {
        }
    }
}
