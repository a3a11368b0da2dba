// Stand-in for Unity's Sprite: a named placeholder for a sprite asset; holds no image.
namespace UnityEngine
{
    public sealed class Sprite : Object
    {
        internal Sprite()
        {
        }
    }
}
