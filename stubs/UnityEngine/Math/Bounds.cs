// Stand-in for UnityEngine.Bounds (Unity 4): axis-aligned box stored as center and extents, with Unity's containment and ray tests.
using System;

namespace UnityEngine
{
	public struct Bounds
	{
		Vector3 m_Center;
		Vector3 m_Extents;

		public Bounds(Vector3 center, Vector3 size)
		{
			m_Center = center;
			m_Extents = size * 0.5f;
		}

		public Vector3 center { get { return m_Center; } set { m_Center = value; } }
		public Vector3 size { get { return m_Extents * 2f; } set { m_Extents = value * 0.5f; } }
		public Vector3 extents { get { return m_Extents; } set { m_Extents = value; } }
		public Vector3 min { get { return m_Center - m_Extents; } set { SetMinMax(value, max); } }
		public Vector3 max { get { return m_Center + m_Extents; } set { SetMinMax(min, value); } }

		public void SetMinMax(Vector3 min, Vector3 max)
		{
			m_Extents = (max - min) * 0.5f;
			m_Center = min + m_Extents;
		}

		public void Encapsulate(Vector3 point) { SetMinMax(Vector3.Min(min, point), Vector3.Max(max, point)); }

		public void Encapsulate(Bounds bounds)
		{
			Encapsulate(bounds.center - bounds.extents);
			Encapsulate(bounds.center + bounds.extents);
		}

		public void Expand(float amount)
		{
			amount *= 0.5f;
			m_Extents += new Vector3(amount, amount, amount);
		}

		public void Expand(Vector3 amount) { m_Extents += amount * 0.5f; }

		public bool Intersects(Bounds bounds)
		{
			Vector3 aMin = min, aMax = max, bMin = bounds.min, bMax = bounds.max;
			return aMin.x <= bMax.x && aMax.x >= bMin.x && aMin.y <= bMax.y && aMax.y >= bMin.y && aMin.z <= bMax.z && aMax.z >= bMin.z;
		}

		public bool Contains(Vector3 point)
		{
			for (int i = 0; i < 3; i++)
			{
				if (point[i] < m_Center[i] - m_Extents[i]) return false;
				if (point[i] > m_Center[i] + m_Extents[i]) return false;
			}
			return true;
		}

		public float SqrDistance(Vector3 point)
		{
			float sqr = 0f;
			for (int i = 0; i < 3; i++)
			{
				float d = point[i] - m_Center[i];
				if (d < -m_Extents[i])
				{
					float e = d + m_Extents[i];
					sqr += e * e;
				}
				else if (d > m_Extents[i])
				{
					float e = d - m_Extents[i];
					sqr += e * e;
				}
			}
			return sqr;
		}

		public Vector3 ClosestPoint(Vector3 point)
		{
			Vector3 lo = min, hi = max;
			return new Vector3(Mathf.Clamp(point.x, lo.x, hi.x), Mathf.Clamp(point.y, lo.y, hi.y), Mathf.Clamp(point.z, lo.z, hi.z));
		}

		public bool IntersectRay(Ray ray)
		{
			float distance;
			return IntersectRay(ray, out distance);
		}

		public bool IntersectRay(Ray ray, out float distance)
		{
			distance = 0f;
			float tmin = float.NegativeInfinity;
			float tmax = float.PositiveInfinity;
			Vector3 p = m_Center - ray.origin;
			Vector3 dir = ray.direction;
			for (int i = 0; i < 3; i++)
			{
				float f = 1f / dir[i];
				float t0 = (p[i] + m_Extents[i]) * f;
				float t1 = (p[i] - m_Extents[i]) * f;
				if (t0 > t1)
				{
					float t = t0;
					t0 = t1;
					t1 = t;
				}
				if (float.IsNaN(t0) || float.IsNaN(t1))
				{
					if (Math.Abs(p[i]) > m_Extents[i]) return false;
					continue;
				}
				if (t0 > tmin) tmin = t0;
				if (t1 < tmax) tmax = t1;
				if (tmin > tmax || tmax < 0f) return false;
			}
			distance = tmin > 0f ? tmin : 0f;
			return true;
		}

		public static bool operator ==(Bounds lhs, Bounds rhs) { return lhs.center == rhs.center && lhs.extents == rhs.extents; }
		public static bool operator !=(Bounds lhs, Bounds rhs) { return !(lhs == rhs); }

		public override bool Equals(object other)
		{
			if (!(other is Bounds)) return false;
			Bounds b = (Bounds)other;
			return center.Equals(b.center) && extents.Equals(b.extents);
		}

		public override int GetHashCode() { return center.GetHashCode() ^ extents.GetHashCode() << 2; }

		public override string ToString() { return Mathf.Fmt("Center: {0}, Extents: {1}", m_Center, m_Extents); }
		public string ToString(string format) { return Mathf.Fmt("Center: {0}, Extents: {1}", m_Center.ToString(format), m_Extents.ToString(format)); }
	}
}
