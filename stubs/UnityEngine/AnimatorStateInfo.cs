// Stand-in for Unity's AnimatorStateInfo: the name hashes of an Animator's current state.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly int m_FullPath;
        private readonly int m_Name;

        internal AnimatorStateInfo(int fullPathHash, int shortNameHash)
        {
            m_FullPath = fullPathHash;
            m_Name = shortNameHash;
        }

        public int fullPathHash
        {
            get { return m_FullPath; }
        }

        public int nameHash
        {
            get { return m_FullPath; }
        }

        public bool IsName(string name)
        {
            int hash = Animator.StringToHash(name);
            return hash == m_FullPath || hash == m_Name;
        }
    }
}
