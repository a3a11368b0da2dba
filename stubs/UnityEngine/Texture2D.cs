// Stand-in for Unity's Texture2D: a named placeholder texture; holds no pixels.
namespace UnityEngine
{
    public class Texture2D : Texture
    {
        internal Texture2D()
        {
        }
    }
}
