// Stand-in for UnityEngine.Quaternion (Unity 4): rotations with Unity's conventions (left-handed, Euler order Z, X, Y; eulerAngles in [0, 360)).
using System;

namespace UnityEngine
{
	public struct Quaternion
	{
		public const float kEpsilon = 1E-06f;
		public float x;
		public float y;
		public float z;
		public float w;

		public Quaternion(float x, float y, float z, float w)
		{
			this.x = x;
			this.y = y;
			this.z = z;
			this.w = w;
		}

		public static Quaternion identity { get { return new Quaternion(0f, 0f, 0f, 1f); } }

		public void Set(float new_x, float new_y, float new_z, float new_w)
		{
			x = new_x;
			y = new_y;
			z = new_z;
			w = new_w;
		}

		public Vector3 eulerAngles
		{
			get { return ToEulerRad(this) * Mathf.Rad2Deg; }
			set { this = Euler(value); }
		}

		public static float Dot(Quaternion a, Quaternion b) { return a.x * b.x + a.y * b.y + a.z * b.z + a.w * b.w; }

		public static float Angle(Quaternion a, Quaternion b)
		{
			float f = Mathf.Min(Mathf.Abs(Dot(a, b)), 1f);
			return Mathf.Acos(f) * 2f * Mathf.Rad2Deg;
		}

		public static Quaternion Inverse(Quaternion rotation) { return new Quaternion(-rotation.x, -rotation.y, -rotation.z, rotation.w); }

		public static Quaternion Euler(float x, float y, float z) { return FromEulerRad(new Vector3(x, y, z) * Mathf.Deg2Rad); }
		public static Quaternion Euler(Vector3 euler) { return FromEulerRad(euler * Mathf.Deg2Rad); }

		public static Quaternion AngleAxis(float angle, Vector3 axis)
		{
			float mag = axis.magnitude;
			if (mag <= 1E-06f) return identity;
			Vector3 n = axis / mag;
			float half = angle * Mathf.Deg2Rad * 0.5f;
			float s = Mathf.Sin(half);
			return new Quaternion(n.x * s, n.y * s, n.z * s, Mathf.Cos(half));
		}

		public void ToAngleAxis(out float angle, out Vector3 axis)
		{
			float rad = 2f * Mathf.Acos(Mathf.Clamp(w, -1f, 1f));
			if (Mathf.Abs(rad) < 1E-06f)
			{
				angle = 0f;
				axis = Vector3.right;
				return;
			}
			float div = 1f / Mathf.Sqrt(1f - w * w);
			axis = new Vector3(x * div, y * div, z * div);
			angle = rad * Mathf.Rad2Deg;
		}

		public static Quaternion FromToRotation(Vector3 fromDirection, Vector3 toDirection)
		{
			float fromMag = fromDirection.magnitude;
			float toMag = toDirection.magnitude;
			if (fromMag < Vector3.kEpsilon || toMag < Vector3.kEpsilon) return identity;
			return MatrixToQuaternion(FromToMatrix(fromDirection / fromMag, toDirection / toMag));
		}

		public void SetFromToRotation(Vector3 fromDirection, Vector3 toDirection) { this = FromToRotation(fromDirection, toDirection); }

		public static Quaternion LookRotation(Vector3 forward) { return LookRotation(forward, Vector3.up); }

		public static Quaternion LookRotation(Vector3 forward, Vector3 upwards)
		{
			float mag = forward.magnitude;
			if (mag < Vector3.kEpsilon) return identity;
			Vector3 zAxis = forward / mag;
			Vector3 xAxis = Vector3.Cross(upwards, zAxis);
			float xMag = xAxis.magnitude;
			if (xMag >= Vector3.kEpsilon)
			{
				xAxis /= xMag;
				Vector3 yAxis = Vector3.Cross(zAxis, xAxis);
				if (Mathf.Abs(yAxis.sqrMagnitude - 1f) <= 1E-06f)
				{
					float[,] m = new float[3, 3];
					for (int i = 0; i < 3; i++)
					{
						m[i, 0] = xAxis[i];
						m[i, 1] = yAxis[i];
						m[i, 2] = zAxis[i];
					}
					return MatrixToQuaternion(m);
				}
			}
			return MatrixToQuaternion(FromToMatrix(Vector3.forward, zAxis));
		}

		public void SetLookRotation(Vector3 view) { this = LookRotation(view); }
		public void SetLookRotation(Vector3 view, Vector3 up) { this = LookRotation(view, up); }

		public static Quaternion Lerp(Quaternion from, Quaternion to, float t)
		{
			t = Mathf.Clamp01(t);
			Quaternion q;
			if (Dot(from, to) < 0f)
				q = new Quaternion(from.x + t * (-to.x - from.x), from.y + t * (-to.y - from.y), from.z + t * (-to.z - from.z), from.w + t * (-to.w - from.w));
			else
				q = new Quaternion(from.x + t * (to.x - from.x), from.y + t * (to.y - from.y), from.z + t * (to.z - from.z), from.w + t * (to.w - from.w));
			return Normalized(q);
		}

		public static Quaternion Slerp(Quaternion from, Quaternion to, float t) { return SlerpUnclamped(from, to, Mathf.Clamp01(t)); }

		static Quaternion SlerpUnclamped(Quaternion from, Quaternion to, float t)
		{
			float dot = Dot(from, to);
			Quaternion q = to;
			if (dot < 0f)
			{
				dot = -dot;
				q = new Quaternion(-to.x, -to.y, -to.z, -to.w);
			}
			if (dot < 0.95f)
			{
				float angle = (float)Math.Acos(dot);
				float sinadiv = 1f / (float)Math.Sin(angle);
				float sinat = (float)Math.Sin(angle * t);
				float sinaomt = (float)Math.Sin(angle * (1f - t));
				return new Quaternion((from.x * sinaomt + q.x * sinat) * sinadiv, (from.y * sinaomt + q.y * sinat) * sinadiv,
					(from.z * sinaomt + q.z * sinat) * sinadiv, (from.w * sinaomt + q.w * sinat) * sinadiv);
			}
			return Normalized(new Quaternion(from.x + t * (q.x - from.x), from.y + t * (q.y - from.y), from.z + t * (q.z - from.z), from.w + t * (q.w - from.w)));
		}

		public static Quaternion RotateTowards(Quaternion from, Quaternion to, float maxDegreesDelta)
		{
			float angle = Angle(from, to);
			if (angle == 0f) return to;
			float t = Mathf.Min(1f, maxDegreesDelta / angle);
			return SlerpUnclamped(from, to, t);
		}

		public static Quaternion operator *(Quaternion lhs, Quaternion rhs)
		{
			return new Quaternion(
				lhs.w * rhs.x + lhs.x * rhs.w + lhs.y * rhs.z - lhs.z * rhs.y,
				lhs.w * rhs.y + lhs.y * rhs.w + lhs.z * rhs.x - lhs.x * rhs.z,
				lhs.w * rhs.z + lhs.z * rhs.w + lhs.x * rhs.y - lhs.y * rhs.x,
				lhs.w * rhs.w - lhs.x * rhs.x - lhs.y * rhs.y - lhs.z * rhs.z);
		}

		public static Vector3 operator *(Quaternion rotation, Vector3 point)
		{
			float x2 = rotation.x * 2f;
			float y2 = rotation.y * 2f;
			float z2 = rotation.z * 2f;
			float xx = rotation.x * x2;
			float yy = rotation.y * y2;
			float zz = rotation.z * z2;
			float xy = rotation.x * y2;
			float xz = rotation.x * z2;
			float yz = rotation.y * z2;
			float wx = rotation.w * x2;
			float wy = rotation.w * y2;
			float wz = rotation.w * z2;
			Vector3 r;
			r.x = (1f - (yy + zz)) * point.x + (xy - wz) * point.y + (xz + wy) * point.z;
			r.y = (xy + wz) * point.x + (1f - (xx + zz)) * point.y + (yz - wx) * point.z;
			r.z = (xz - wy) * point.x + (yz + wx) * point.y + (1f - (xx + yy)) * point.z;
			return r;
		}

		public static bool operator ==(Quaternion lhs, Quaternion rhs) { return Dot(lhs, rhs) > 0.999999f; }
		public static bool operator !=(Quaternion lhs, Quaternion rhs) { return Dot(lhs, rhs) <= 0.999999f; }

		public override bool Equals(object other)
		{
			if (!(other is Quaternion)) return false;
			Quaternion q = (Quaternion)other;
			return x.Equals(q.x) && y.Equals(q.y) && z.Equals(q.z) && w.Equals(q.w);
		}

		public override int GetHashCode() { return x.GetHashCode() ^ y.GetHashCode() << 2 ^ z.GetHashCode() >> 2 ^ w.GetHashCode() >> 1; }

		public override string ToString() { return Mathf.Fmt("({0:F1}, {1:F1}, {2:F1}, {3:F1})", x, y, z, w); }
		public string ToString(string format) { return Mathf.Fmt("({0}, {1}, {2}, {3})", Mathf.Fmt(x, format), Mathf.Fmt(y, format), Mathf.Fmt(z, format), Mathf.Fmt(w, format)); }

		static Quaternion Normalized(Quaternion q)
		{
			float mag = Mathf.Sqrt(Dot(q, q));
			if (mag < 1E-05f) return identity;
			return new Quaternion(q.x / mag, q.y / mag, q.z / mag, q.w / mag);
		}

		static Quaternion FromEulerRad(Vector3 e)
		{
			float cx = (float)Math.Cos(e.x * 0.5f), sx = (float)Math.Sin(e.x * 0.5f);
			float cy = (float)Math.Cos(e.y * 0.5f), sy = (float)Math.Sin(e.y * 0.5f);
			float cz = (float)Math.Cos(e.z * 0.5f), sz = (float)Math.Sin(e.z * 0.5f);
			return new Quaternion(
				cy * sx * cz + sy * cx * sz,
				sy * cx * cz - cy * sx * sz,
				cy * cx * sz - sy * sx * cz,
				cy * cx * cz + sy * sx * sz);
		}

		static Vector3 ToEulerRad(Quaternion q)
		{
			float x2 = q.x * 2f, y2 = q.y * 2f, z2 = q.z * 2f;
			float xx = q.x * x2, yy = q.y * y2, zz = q.z * z2;
			float xy = q.x * y2, xz = q.x * z2, yz = q.y * z2;
			float wx = q.w * x2, wy = q.w * y2, wz = q.w * z2;
			float m00 = 1f - (yy + zz), m01 = xy - wz, m02 = xz + wy;
			float m10 = xy + wz, m11 = 1f - (xx + zz), m12 = yz - wx;
			float m22 = 1f - (xx + yy);
			Vector3 v;
			if (m12 < 0.999f)
			{
				if (m12 > -0.999f)
				{
					v.x = (float)Math.Asin(-m12);
					v.y = (float)Math.Atan2(m02, m22);
					v.z = (float)Math.Atan2(m10, m11);
				}
				else
				{
					v.x = Mathf.PI * 0.5f;
					v.y = (float)Math.Atan2(m01, m00);
					v.z = 0f;
				}
			}
			else
			{
				v.x = -Mathf.PI * 0.5f;
				v.y = (float)Math.Atan2(-m01, m00);
				v.z = 0f;
			}
			for (int i = 0; i < 3; i++)
			{
				if (v[i] < -0.0001f) v[i] += 2f * Mathf.PI;
				else if (v[i] > 2f * Mathf.PI - 0.0001f) v[i] -= 2f * Mathf.PI;
			}
			return v;
		}

		static Quaternion MatrixToQuaternion(float[,] m)
		{
			Quaternion q;
			float trace = m[0, 0] + m[1, 1] + m[2, 2];
			if (trace > 0f)
			{
				float root = Mathf.Sqrt(trace + 1f);
				q.w = 0.5f * root;
				root = 0.5f / root;
				q.x = (m[2, 1] - m[1, 2]) * root;
				q.y = (m[0, 2] - m[2, 0]) * root;
				q.z = (m[1, 0] - m[0, 1]) * root;
			}
			else
			{
				int i = 0;
				if (m[1, 1] > m[0, 0]) i = 1;
				if (m[2, 2] > m[i, i]) i = 2;
				int j = (i + 1) % 3;
				int k = (j + 1) % 3;
				float root = Mathf.Sqrt(m[i, i] - m[j, j] - m[k, k] + 1f);
				float[] v = new float[3];
				v[i] = 0.5f * root;
				root = 0.5f / root;
				q.w = (m[k, j] - m[j, k]) * root;
				v[j] = (m[j, i] + m[i, j]) * root;
				v[k] = (m[k, i] + m[i, k]) * root;
				q.x = v[0];
				q.y = v[1];
				q.z = v[2];
			}
			return Normalized(q);
		}

		static float[,] FromToMatrix(Vector3 from, Vector3 to)
		{
			float[,] m = new float[3, 3];
			Vector3 v = Vector3.Cross(from, to);
			float e = Vector3.Dot(from, to);
			if (e > 1f - 1E-06f)
			{
				m[0, 0] = 1f;
				m[1, 1] = 1f;
				m[2, 2] = 1f;
			}
			else if (e < -1f + 1E-06f)
			{
				Vector3 left = new Vector3(0f, from.z, -from.y);
				if (Vector3.Dot(left, left) < 1E-06f) left = new Vector3(-from.z, 0f, from.x);
				left /= Mathf.Sqrt(Vector3.Dot(left, left));
				Vector3 up = Vector3.Cross(left, from);
				for (int r = 0; r < 3; r++)
					for (int c = 0; c < 3; c++)
						m[r, c] = -from[r] * from[c] + up[r] * up[c] - left[r] * left[c];
			}
			else
			{
				float h = (1f - e) / Vector3.Dot(v, v);
				float hvx = h * v.x;
				float hvz = h * v.z;
				float hvxy = hvx * v.y;
				float hvxz = hvx * v.z;
				float hvyz = hvz * v.y;
				m[0, 0] = e + hvx * v.x;
				m[0, 1] = hvxy - v.z;
				m[0, 2] = hvxz + v.y;
				m[1, 0] = hvxy + v.z;
				m[1, 1] = e + h * v.y * v.y;
				m[1, 2] = hvyz - v.x;
				m[2, 0] = hvxz - v.y;
				m[2, 1] = hvyz + v.x;
				m[2, 2] = e + hvz * v.z;
			}
			return m;
		}
	}
}
