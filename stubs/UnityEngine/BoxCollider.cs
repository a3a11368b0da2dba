// Stand-in for Unity's BoxCollider: a box of size around center, scaled by the transform's lossy scale.
namespace UnityEngine
{
    public class BoxCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Center;

        [SerializeField]
        private Vector3 m_Size = Vector3.one;

        public override Bounds bounds
        {
            get { return new Bounds(WorldCenter(m_Center), Vector3.Scale(m_Size, AbsoluteLossyScale())); }
        }
    }
}
