// Stand-in for Unity's Keyframe: one key of an AnimationCurve (time, value and tangents).
using System;

namespace UnityEngine
{
    [Serializable]
    public struct Keyframe
    {
        [SerializeField]
        private float m_Time;
        [SerializeField]
        private float m_Value;
        [SerializeField]
        private float m_InTangent;
        [SerializeField]
        private float m_OutTangent;

        public Keyframe(float time, float value)
        {
            m_Time = time;
            m_Value = value;
            m_InTangent = 0f;
            m_OutTangent = 0f;
        }

        /// <summary>
        /// These are read-only here; Unity's Keyframe lets time, value and both tangents be set as
        /// well.
        /// </summary>
        public float time
        {
            get { return m_Time; }
        }

        public float value
        {
            get { return m_Value; }
        }

        public float inTangent
        {
            get { return m_InTangent; }
        }

        public float outTangent
        {
            get { return m_OutTangent; }
        }
    }
}
