// Stand-in for Unity's AnimationCurve: keyframes evaluated with Hermite interpolation, clamped at both ends.
using System;

namespace UnityEngine
{
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField]
        private Keyframe[] m_Curve;

        public AnimationCurve(params Keyframe[] keys)
        {
            m_Curve = keys ?? new Keyframe[0];
        }

        public AnimationCurve()
        {
            m_Curve = new Keyframe[0];
        }

        public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            return new AnimationCurve(new Keyframe(timeStart, valueStart), new Keyframe(timeEnd, valueEnd));
        }

        public float Evaluate(float time)
        {
            if (m_Curve == null || m_Curve.Length == 0)
            {
                return 0f;
            }
            Keyframe first = m_Curve[0];
            Keyframe last = m_Curve[m_Curve.Length - 1];
            // Times outside the keys always clamp to the end values here; Unity's curve also has
            // wrap modes that loop or ping-pong.
            if (time <= first.time)
            {
                return first.value;
            }
            if (time >= last.time)
            {
                return last.value;
            }
            for (int i = 0; i < m_Curve.Length - 1; i++)
            {
                Keyframe k0 = m_Curve[i];
                Keyframe k1 = m_Curve[i + 1];
                if (time < k0.time || time > k1.time)
                {
                    continue;
                }
                float dt = k1.time - k0.time;
                if (dt <= 0f)
                {
                    return k1.value;
                }
                float s = (time - k0.time) / dt;
                float s2 = s * s;
                float s3 = s2 * s;
                float h00 = 2f * s3 - 3f * s2 + 1f;
                float h10 = s3 - 2f * s2 + s;
                float h01 = -2f * s3 + 3f * s2;
                float h11 = s3 - s2;
                return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
            }
            return last.value;
        }
    }
}
