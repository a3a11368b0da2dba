// Stand-in for Unity's LineRenderer: keeps its points, widths and colours; draws nothing.
namespace UnityEngine
{
    /// <summary>
    /// SetWidth and SetColors only store their values, and no member here reads them back; Unity
    /// uses them when it draws the line.
    /// </summary>
    public sealed class LineRenderer : Renderer
    {
        private Vector3[] m_Positions = new Vector3[0];
        private float m_StartWidth = 1f;
        private float m_EndWidth = 1f;
        private Color m_StartColor = Color.white;
        private Color m_EndColor = Color.white;

        public int positionCount
        {
            get { return m_Positions.Length; }
            set
            {
                Vector3[] positions = new Vector3[value];
                for (int i = 0; i < value && i < m_Positions.Length; i++)
                {
                    positions[i] = m_Positions[i];
                }
                m_Positions = positions;
            }
        }

        public void SetVertexCount(int count)
        {
            positionCount = count;
        }

        public void SetPosition(int index, Vector3 position)
        {
            m_Positions[index] = position;
        }

        public void SetWidth(float start, float end)
        {
            m_StartWidth = start;
            m_EndWidth = end;
        }

        public void SetColors(Color start, Color end)
        {
            m_StartColor = start;
            m_EndColor = end;
        }
    }
}
