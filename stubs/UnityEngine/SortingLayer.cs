// Stand-in for Unity's SortingLayer: the project's fixed list of sorting layers, by name, id and order.
namespace UnityEngine
{
    /// <summary>
    /// The layers here are fixed in code rather than read from project settings as in Unity, and
    /// only id is public, though Unity also exposes name and value.
    /// </summary>
    public struct SortingLayer
    {
        private static readonly SortingLayer[] s_layers = new SortingLayer[]
        {
            new SortingLayer(0, "Default", 0),
            new SortingLayer(1, "Background", 1),
            new SortingLayer(2, "Game", 2),
            new SortingLayer(3, "Interface", 3),
            new SortingLayer(4, "Notification", 4),
            new SortingLayer(5, "Popup", 5)
        };

        private readonly int m_Id;
        private readonly string m_Name;
        private readonly int m_Value;

        private SortingLayer(int id, string name, int value)
        {
            m_Id = id;
            m_Name = name;
            m_Value = value;
        }

        public int id
        {
            get { return m_Id; }
        }

        public static SortingLayer[] layers
        {
            get { return (SortingLayer[])s_layers.Clone(); }
        }

        public static int NameToID(string name)
        {
            foreach (SortingLayer layer in s_layers)
            {
                if (layer.m_Name == name)
                {
                    return layer.m_Id;
                }
            }
            return 0;
        }
    }
}
