// Stand-in for the GOG Galaxy SDK's GalaxyID: a numeric user id, compared by value.
namespace Galaxy.Api
{
    public class GalaxyID
    {
        private readonly ulong m_id;

        public GalaxyID()
        {
            m_id = 0;
        }

        public GalaxyID(ulong id)
        {
            m_id = id;
        }

        public ulong ToUint64()
        {
            return m_id;
        }

        public override string ToString()
        {
            return m_id.ToString();
        }

        public override bool Equals(object obj)
        {
            GalaxyID other = obj as GalaxyID;
            return !ReferenceEquals(other, null) && other.m_id == m_id;
        }

        public override int GetHashCode()
        {
            return m_id.GetHashCode();
        }

        public static bool operator ==(GalaxyID a, GalaxyID b)
        {
            if (ReferenceEquals(a, null))
            {
                return ReferenceEquals(b, null);
            }
            return a.Equals(b);
        }

        public static bool operator !=(GalaxyID a, GalaxyID b)
        {
            return !(a == b);
        }
    }
}
