// Stand-in for UnityEngine.Random (Unity 4): one shared, seedable generator; value and Range(float, float) are inclusive, Range(int, int) excludes max.
namespace UnityEngine
{
	public sealed class Random
	{
		static int currentSeed = System.Environment.TickCount;
		static System.Random rng = new System.Random(currentSeed);

		public static int seed
		{
			get { return currentSeed; }
			set
			{
				currentSeed = value;
				rng = new System.Random(value);
			}
		}

		public static float value { get { return rng.Next(0, 16777217) / 16777216f; } }

		public static float Range(float min, float max)
		{
			float t = value;
			return min * (1f - t) + max * t;
		}

		public static int Range(int min, int max)
		{
			if (min < max) return (int)(min + rng.NextInt64((long)max - min));
			if (min > max) return (int)(min - rng.NextInt64((long)min - max));
			return min;
		}

		public static Vector3 onUnitSphere
		{
			get
			{
				float z = Range(-1f, 1f);
				float angle = Range(0f, 2f * Mathf.PI);
				float r = Mathf.Sqrt(1f - z * z);
				return new Vector3(r * Mathf.Cos(angle), r * Mathf.Sin(angle), z);
			}
		}

		public static Vector3 insideUnitSphere { get { return onUnitSphere * Mathf.Pow(value, 1f / 3f); } }

		public static Vector2 insideUnitCircle
		{
			get
			{
				float angle = Range(0f, 2f * Mathf.PI);
				float r = Mathf.Sqrt(value);
				return new Vector2(r * Mathf.Cos(angle), r * Mathf.Sin(angle));
			}
		}

		public static Quaternion rotation
		{
			get
			{
				float u1 = value;
				float u2 = Range(0f, 2f * Mathf.PI);
				float u3 = Range(0f, 2f * Mathf.PI);
				float a = Mathf.Sqrt(1f - u1);
				float b = Mathf.Sqrt(u1);
				return new Quaternion(a * Mathf.Sin(u2), a * Mathf.Cos(u2), b * Mathf.Sin(u3), b * Mathf.Cos(u3));
			}
		}

		public static Quaternion rotationUniform { get { return rotation; } }
	}
}
