// Stand-in for UnityEngine.AnimationCurve (Unity 4): sorted keys evaluated by cubic Hermite between keys; outside the key range clamped, or looped / ping-ponged per pre/postWrapMode.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	[Serializable]
	public sealed class AnimationCurve
	{
		List<Keyframe> m_Keys = new List<Keyframe>();
		WrapMode m_PreWrapMode = WrapMode.ClampForever;
		WrapMode m_PostWrapMode = WrapMode.ClampForever;

		public AnimationCurve(params Keyframe[] keys)
		{
			if (keys != null) this.keys = keys;
		}

		public AnimationCurve() { }

		public Keyframe[] keys
		{
			get { return m_Keys.ToArray(); }
			set
			{
				m_Keys = new List<Keyframe>(value ?? new Keyframe[0]);
				Sort();
			}
		}

		public Keyframe this[int index] { get { return m_Keys[index]; } }

		public int length { get { return m_Keys.Count; } }
		public WrapMode preWrapMode { get { return m_PreWrapMode; } set { m_PreWrapMode = value; } }
		public WrapMode postWrapMode { get { return m_PostWrapMode; } set { m_PostWrapMode = value; } }

		public float Evaluate(float time)
		{
			int count = m_Keys.Count;
			if (count == 0) return 0f;
			if (count == 1) return m_Keys[0].value;
			float begin = m_Keys[0].time;
			float end = m_Keys[count - 1].time;
			if (end > begin)
			{
				WrapMode mode = time < begin ? m_PreWrapMode : time > end ? m_PostWrapMode : WrapMode.ClampForever;
				if (mode == WrapMode.Loop) time = begin + Mathf.Repeat(time - begin, end - begin);
				else if (mode == WrapMode.PingPong) time = begin + Mathf.PingPong(time - begin, end - begin);
			}
			if (time <= begin) return m_Keys[0].value;
			if (time >= end) return m_Keys[count - 1].value;
			int i = 0;
			while (i < count - 2 && time >= m_Keys[i + 1].time) i++;
			Keyframe lhs = m_Keys[i];
			Keyframe rhs = m_Keys[i + 1];
			float dx = rhs.time - lhs.time;
			float t = 0f, m0 = 0f, m1 = 0f;
			if (dx != 0f)
			{
				t = (time - lhs.time) / dx;
				m0 = lhs.outTangent * dx;
				m1 = rhs.inTangent * dx;
			}
			if (float.IsInfinity(m0) || float.IsNaN(m0) || float.IsInfinity(m1) || float.IsNaN(m1)) return lhs.value;
			float t2 = t * t;
			float t3 = t2 * t;
			float a = 2f * t3 - 3f * t2 + 1f;
			float b = t3 - 2f * t2 + t;
			float c = t3 - t2;
			float d = -2f * t3 + 3f * t2;
			return a * lhs.value + b * m0 + c * m1 + d * rhs.value;
		}

		public int AddKey(float time, float value)
		{
			int index = AddKey(new Keyframe(time, value));
			if (index != -1) SmoothTangents(index, 0f);
			return index;
		}

		public int AddKey(Keyframe key)
		{
			int i = 0;
			while (i < m_Keys.Count && m_Keys[i].time < key.time) i++;
			if (i < m_Keys.Count && m_Keys[i].time == key.time) return -1;
			m_Keys.Insert(i, key);
			return i;
		}

		public int MoveKey(int index, Keyframe key)
		{
			m_Keys.RemoveAt(index);
			int i = 0;
			while (i < m_Keys.Count && m_Keys[i].time < key.time) i++;
			m_Keys.Insert(i, key);
			return i;
		}

		public void RemoveKey(int index) { m_Keys.RemoveAt(index); }

		public void SmoothTangents(int index, float weight)
		{
			int count = m_Keys.Count;
			if (count < 2 || index < 0 || index >= count) return;
			float m;
			if (index == 0)
				m = Slope(m_Keys[0], m_Keys[1]);
			else if (index == count - 1)
				m = Slope(m_Keys[index - 1], m_Keys[index]);
			else
				m = (1f + weight) * 0.5f * Slope(m_Keys[index - 1], m_Keys[index]) + (1f - weight) * 0.5f * Slope(m_Keys[index], m_Keys[index + 1]);
			Keyframe k = m_Keys[index];
			k.inTangent = m;
			k.outTangent = m;
			m_Keys[index] = k;
		}

		static float Slope(Keyframe a, Keyframe b)
		{
			float dx = b.time - a.time;
			return dx != 0f ? (b.value - a.value) / dx : 0f;
		}

		void Sort()
		{
			for (int i = 1; i < m_Keys.Count; i++)
			{
				Keyframe k = m_Keys[i];
				int j = i - 1;
				while (j >= 0 && m_Keys[j].time > k.time)
				{
					m_Keys[j + 1] = m_Keys[j];
					j--;
				}
				m_Keys[j + 1] = k;
			}
		}

		public static AnimationCurve Linear(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			float tangent = (valueEnd - valueStart) / (timeEnd - timeStart);
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, tangent), new Keyframe(timeEnd, valueEnd, tangent, 0f));
		}

		public static AnimationCurve EaseInOut(float timeStart, float valueStart, float timeEnd, float valueEnd)
		{
			return new AnimationCurve(new Keyframe(timeStart, valueStart, 0f, 0f), new Keyframe(timeEnd, valueEnd, 0f, 0f));
		}
	}
}
