// Stand-in for Unity's immediate-mode GUI: keeps its colour and draws nothing.
namespace UnityEngine
{
    public class GUI
    {
        public static Color color { get; set; } = Color.white;

        public static void Label(Rect position, string text)
        {
        }
    }
}
