// Stand-in for Unity's Texture: the base of texture assets; holds no pixels.
namespace UnityEngine
{
    public class Texture : Object
    {
        internal Texture()
        {
        }
    }
}
