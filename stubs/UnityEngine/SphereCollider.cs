// Stand-in for Unity's SphereCollider: a sphere of radius around center, seen by Physics as its bounding box.
namespace UnityEngine
{
    public class SphereCollider : Collider
    {
        [SerializeField]
        private Vector3 m_Center;

        [SerializeField]
        private float m_Radius = 0.5f;

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = AbsoluteLossyScale();
                float diameter = 2f * m_Radius * Mathf.Max(scale.x, Mathf.Max(scale.y, scale.z));
                return new Bounds(WorldCenter(m_Center), new Vector3(diameter, diameter, diameter));
            }
        }
    }
}
