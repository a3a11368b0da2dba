// Stand-in for Unity's TextAsset: the bytes of a text or binary resource.
namespace UnityEngine
{
    public class TextAsset : Object
    {
        private readonly byte[] m_Bytes;

        internal TextAsset(string name, byte[] bytes)
        {
            this.name = name;
            m_Bytes = bytes ?? new byte[0];
        }

        public byte[] bytes
        {
            get { return (byte[])m_Bytes.Clone(); }
        }
    }
}
