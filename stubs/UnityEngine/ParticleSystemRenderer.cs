// Stand-in for Unity's ParticleSystemRenderer: the renderer part of a particle system.
namespace UnityEngine
{
    public sealed class ParticleSystemRenderer : Renderer
    {
    }
}
