// Stand-in for Unity's Collider: an enabled flag and world-space axis-aligned bounds for Physics' ray tests.
namespace UnityEngine
{
    public class Collider : Component
    {
        [SerializeField]
        private bool m_Enabled = true;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        /// <summary>
        /// Zero-size box at the position here; Unity's bounds enclose the collider's whole shape.
        /// </summary>
        public virtual Bounds bounds
        {
            get { return new Bounds(transform.position, Vector3.zero); }
        }

        internal Vector3 WorldCenter(Vector3 localCenter)
        {
            return transform.position + Vector3.Scale(localCenter, transform.lossyScale);
        }

        internal Vector3 AbsoluteLossyScale()
        {
            Vector3 scale = transform.lossyScale;
            return new Vector3(Mathf.Abs(scale.x), Mathf.Abs(scale.y), Mathf.Abs(scale.z));
        }
    }
}
