// Stand-in for Unity's BoxCollider2D: a flat box of size around offset, seen by Physics as a box of depth 0.
namespace UnityEngine
{
    public class BoxCollider2D : Collider
    {
        [SerializeField]
        private Vector2 m_Offset;

        [SerializeField]
        private Vector2 m_Size = new Vector2(1f, 1f);

        public Vector2 offset
        {
            get { return m_Offset; }
            set { m_Offset = value; }
        }

        public Vector2 size
        {
            get { return m_Size; }
            set { m_Size = value; }
        }

        public override Bounds bounds
        {
            get
            {
                Vector3 scale = AbsoluteLossyScale();
                return new Bounds(WorldCenter(new Vector3(m_Offset.x, m_Offset.y, 0f)), new Vector3(m_Size.x * scale.x, m_Size.y * scale.y, 0f));
            }
        }
    }
}
