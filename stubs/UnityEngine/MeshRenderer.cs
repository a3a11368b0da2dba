// Stand-in for Unity's MeshRenderer: a renderer with no mesh data.
namespace UnityEngine
{
    public class MeshRenderer : Renderer
    {
    }
}
