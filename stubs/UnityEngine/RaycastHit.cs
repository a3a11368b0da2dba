// Stand-in for Unity's RaycastHit: what a physics raycast found (filled by Physics).
namespace UnityEngine
{
    public struct RaycastHit
    {
        public Vector3 point { get; internal set; }

        public float distance { get; internal set; }

        public Collider collider { get; internal set; }

        public Transform transform
        {
            get { return collider != null ? collider.transform : null; }
        }
    }
}
