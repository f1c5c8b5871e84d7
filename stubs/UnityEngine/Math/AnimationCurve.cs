// Stand-in for UnityEngine's AnimationCurve (Unity engine, not available here): keys evaluated with cubic Hermite
// interpolation using each key's tangents; times outside the keys clamp to the first/last value.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    /// <summary>
    /// The keys setter and AddKey keep the keys sorted by time, and AddKey returns -1 for a time
    /// that is already present. Evaluate scans for the segment that holds the time and blends that
    /// segment's two ends with Hermite weights, scaling the tangents by the segment's length. An
    /// infinite tangent holds the earlier key's value as a step.
    /// </summary>
    [Serializable]
    public class AnimationCurve
    {
        [SerializeField] private Keyframe[] m_Curve;

        public AnimationCurve(params Keyframe[] keys)
        {
            this.keys = keys;
        }

        public AnimationCurve()
        {
            m_Curve = new Keyframe[0];
        }

        public Keyframe[] keys
        {
            get => (Keyframe[])m_Curve.Clone();
            set
            {
                List<Keyframe> sorted = new List<Keyframe>(value ?? new Keyframe[0]);
                sorted.Sort((a, b) => a.time.CompareTo(b.time));
                m_Curve = sorted.ToArray();
            }
        }

        public int length => m_Curve.Length;

        public Keyframe this[int index] => m_Curve[index];

        public int AddKey(Keyframe key)
        {
            for (int i = 0; i < m_Curve.Length; i++)
            {
                if (m_Curve[i].time == key.time)
                {
                    return -1;
                }
            }
            List<Keyframe> list = new List<Keyframe>(m_Curve) { key };
            list.Sort((a, b) => a.time.CompareTo(b.time));
            m_Curve = list.ToArray();
            return list.IndexOf(key);
        }

        public int AddKey(float time, float value) => AddKey(new Keyframe(time, value));

        public float Evaluate(float time)
        {
            Keyframe[] k = m_Curve;
            if (k.Length == 0)
            {
                return 0f;
            }
            if (time <= k[0].time)
            {
                return k[0].value;
            }
            if (time >= k[k.Length - 1].time)
            {
                return k[k.Length - 1].value;
            }
            int i = 0;
            while (time >= k[i + 1].time)
            {
                i++;
            }
            return Hermite(k[i], k[i + 1], time);
        }

        private static float Hermite(Keyframe k0, Keyframe k1, float time)
        {
            float dt = k1.time - k0.time;
            if (dt <= 0f)
            {
                return k0.value;
            }
            if (float.IsInfinity(k0.outTangent) || float.IsInfinity(k1.inTangent))
            {
                return k0.value;
            }
            float t = (time - k0.time) / dt;
            float t2 = t * t;
            float t3 = t2 * t;
            float h00 = 2f * t3 - 3f * t2 + 1f;
            float h10 = t3 - 2f * t2 + t;
            float h01 = -2f * t3 + 3f * t2;
            float h11 = t3 - t2;
            return h00 * k0.value + h10 * dt * k0.outTangent + h01 * k1.value + h11 * dt * k1.inTangent;
        }

        public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
        {
            if (timeStart == timeEnd)
            {
                return new AnimationCurve(new Keyframe(timeStart, valueStart));
            }
            float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
            return new AnimationCurve(
                new Keyframe(timeStart, valueStart, 0f, tangent),
                new Keyframe(timeEnd, valueEnd, tangent, 0f));
        }

        public static AnimationCurve Constant(float timeStart, float timeEnd, float value)
        {
            return new AnimationCurve(
                new Keyframe(timeStart, value, 0f, 0f),
                new Keyframe(timeEnd, value, 0f, 0f));
        }
    }
}
