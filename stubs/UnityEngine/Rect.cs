// Stand-in for Unity's Rect: an axis-aligned 2D rectangle kept as position and size.
using System;
using System.Globalization;

namespace UnityEngine
{
    [Serializable]
    public struct Rect
    {
        [SerializeField]
        private float m_XMin;
        [SerializeField]
        private float m_YMin;
        [SerializeField]
        private float m_Width;
        [SerializeField]
        private float m_Height;

        public Rect(float x, float y, float width, float height)
        {
            m_XMin = x;
            m_YMin = y;
            m_Width = width;
            m_Height = height;
        }

        /// <summary>
        /// Rect here is read-only; Unity's Rect also has setters for position, size and the min and
        /// max edges.
        /// </summary>
        public float x
        {
            get { return m_XMin; }
        }

        public float y
        {
            get { return m_YMin; }
        }

        public float width
        {
            get { return m_Width; }
        }

        public float height
        {
            get { return m_Height; }
        }

        public float xMin
        {
            get { return m_XMin; }
        }

        public float yMin
        {
            get { return m_YMin; }
        }

        public float xMax
        {
            get { return m_Width + m_XMin; }
        }

        public float yMax
        {
            get { return m_Height + m_YMin; }
        }

        public Vector2 center
        {
            get { return new Vector2(x + m_Width / 2f, y + m_Height / 2f); }
        }

        public bool Contains(Vector2 point)
        {
            return point.x >= xMin && point.x < xMax && point.y >= yMin && point.y < yMax;
        }

        public override string ToString()
        {
            return string.Format(CultureInfo.InvariantCulture, "(x:{0:F2}, y:{1:F2}, width:{2:F2}, height:{3:F2})", x, y, width, height);
        }
    }
}
