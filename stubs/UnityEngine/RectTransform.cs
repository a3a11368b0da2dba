// Stand-in for Unity's RectTransform: a Transform used by UI objects (no layout here).
namespace UnityEngine
{
    public class RectTransform : Transform
    {
        internal RectTransform()
        {
        }
    }
}
