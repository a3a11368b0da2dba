// Stand-in for Unity's SpriteRenderer: keeps its sprite and colour; draws nothing.
namespace UnityEngine
{
    public sealed class SpriteRenderer : Renderer
    {
        private Sprite m_Sprite;
        private Color m_Color = Color.white;

        public Sprite sprite
        {
            get { return m_Sprite; }
            set { m_Sprite = value; }
        }

        public Color color
        {
            get { return m_Color; }
            set { m_Color = value; }
        }
    }
}
