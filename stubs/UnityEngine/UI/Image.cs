// Stand-in for Unity UI's Image: a graphic with no members of its own.
namespace UnityEngine.UI
{
    public class Image : MaskableGraphic
    {
    }
}
