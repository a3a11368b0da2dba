// Stand-in for Unity's AnimatorStateInfo: the name hashes and progress of an Animator's current state.
namespace UnityEngine
{
    public struct AnimatorStateInfo
    {
        private readonly int m_FullPath;
        private readonly int m_Name;
        private readonly float m_NormalizedTime;

        internal AnimatorStateInfo(int fullPathHash, int shortNameHash, float normalizedTime)
        {
            m_FullPath = fullPathHash;
            m_Name = shortNameHash;
            m_NormalizedTime = normalizedTime;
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
