// Stand-in for Unity's Renderer: keeps its enabled flag, sorting and materials; draws nothing.
namespace UnityEngine
{
    public class Renderer : Component
    {
        private bool m_Enabled = true;
        private int m_SortingOrder;
        private int m_SortingLayerID;
        private Material m_SharedMaterial;
        private bool m_MaterialInstanced;

        public bool enabled
        {
            get { return m_Enabled; }
            set { m_Enabled = value; }
        }

        public int sortingOrder
        {
            get { return m_SortingOrder; }
            set { m_SortingOrder = value; }
        }

        public int sortingLayerID
        {
            get { return m_SortingLayerID; }
            set { m_SortingLayerID = value; }
        }

        public Material sharedMaterial
        {
            get { return m_SharedMaterial; }
            set
            {
                m_SharedMaterial = value;
                m_MaterialInstanced = false;
            }
        }

        public Material material
        {
            get
            {
                if (!m_MaterialInstanced)
                {
                    m_SharedMaterial = m_SharedMaterial != null ? new Material(m_SharedMaterial) : new Material();
                    m_SharedMaterial.name = (m_SharedMaterial.name ?? "") + " (Instance)";
                    m_MaterialInstanced = true;
                }
                return m_SharedMaterial;
            }
            set
            {
                m_SharedMaterial = value;
                m_MaterialInstanced = true;
            }
        }

        public virtual Bounds bounds
        {
            // Always a zero-size box at the transform's position, where Unity gives the
            // world-space box around what the renderer draws.
            get { return new Bounds(transform.position, Vector3.zero); }
        }
    }
}
