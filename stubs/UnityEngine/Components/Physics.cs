// Stand-in for Unity 4's physics: colliders have bounds and Physics.Raycast tests them; nothing is
// simulated (the host delivers OnTriggerEnter and the like); Rigidbody holds its values.
using System.Collections.Generic;

namespace UnityEngine
{
	public enum ForceMode { Force = 0, Impulse = 1, VelocityChange = 2, Acceleration = 5 }
	public enum RigidbodyInterpolation { None = 0, Interpolate = 1, Extrapolate = 2 }

	public class Collider : Component
	{
		bool enabledValue = true;
		public bool isTrigger;
		public PhysicMaterial material;

		public bool enabled { get { return enabledValue; } set { enabledValue = value; } }
		public Rigidbody attachedRigidbody { get { return GetComponent<Rigidbody>(); } }

		/// <summary>The collider's box in its own space, before the transform.</summary>
		internal virtual Bounds LocalBounds() { return new Bounds(Vector3.zero, Vector3.one); }

		public Bounds bounds
		{
			get
			{
				Bounds local = LocalBounds();
				Vector3 s = transform.lossyScale;
				Vector3 size = new Vector3(Mathf.Abs(local.size.x * s.x), Mathf.Abs(local.size.y * s.y), Mathf.Abs(local.size.z * s.z));
				return new Bounds(transform.TransformPoint(local.center), size);
			}
		}

		public Vector3 ClosestPointOnBounds(Vector3 position) { return bounds.ClosestPoint(position); }

		public bool Raycast(Ray ray, out RaycastHit hitInfo, float distance)
		{
			hitInfo = new RaycastHit();
			float d;
			if (!enabledValue || !bounds.IntersectRay(ray, out d) || d > distance) return false;
			hitInfo = Physics.MakeHit(this, ray, d);
			return true;
		}
	}

	public class BoxCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public Vector3 size = Vector3.one;
		internal override Bounds LocalBounds() { return new Bounds(center, size); }
	}

	public class SphereCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		internal override Bounds LocalBounds() { return new Bounds(center, Vector3.one * radius * 2f); }
	}

	public class CapsuleCollider : Collider
	{
		public Vector3 center = Vector3.zero;
		public float radius = 0.5f;
		public float height = 2f;
		public int direction = 1;
		internal override Bounds LocalBounds() { return new Bounds(center, new Vector3(radius * 2f, height, radius * 2f)); }
	}

	public class MeshCollider : Collider
	{
		public Mesh sharedMesh;
		public bool convex;
	}

	public class CharacterController : Collider
	{
		public float radius = 0.5f;
		public float height = 2f;
		public Vector3 center = Vector3.zero;
		public bool isGrounded { get { return true; } }
		public Vector3 velocity { get; private set; }
		internal override Bounds LocalBounds() { return new Bounds(center, new Vector3(radius * 2f, height, radius * 2f)); }
		public CollisionFlags Move(Vector3 motion) { transform.position += motion; return CollisionFlags.None; }
		public bool SimpleMove(Vector3 speed) { transform.position += speed * Time.deltaTime; return true; }
	}

	public enum CollisionFlags { None = 0, Sides = 1, Above = 2, Below = 4 }

	public sealed class PhysicMaterial : Object { }

	public class Rigidbody : Component
	{
		public Vector3 velocity;
		public Vector3 angularVelocity;
		public float mass = 1f;
		public float drag;
		public float angularDrag = 0.05f;
		public bool useGravity = true;
		public bool isKinematic;
		public bool freezeRotation;
		public bool detectCollisions = true;
		public RigidbodyInterpolation interpolation;
		bool sleeping;

		public void AddForce(Vector3 force) { AddForce(force, ForceMode.Force); }
		public void AddForce(Vector3 force, ForceMode mode)
		{
			sleeping = false;
			if (mode == ForceMode.Impulse) velocity += force / mass;
			else if (mode == ForceMode.VelocityChange) velocity += force;
			else if (mode == ForceMode.Acceleration) velocity += force * Time.fixedDeltaTime;
			else velocity += force / mass * Time.fixedDeltaTime;
		}
		public void AddForce(float x, float y, float z) { AddForce(new Vector3(x, y, z)); }
		public void AddRelativeForce(Vector3 force) { AddForce(transform.TransformDirection(force)); }
		public void AddRelativeForce(Vector3 force, ForceMode mode) { AddForce(transform.TransformDirection(force), mode); }
		public void AddTorque(Vector3 torque) { angularVelocity += torque / mass * Time.fixedDeltaTime; }
		public void AddTorque(Vector3 torque, ForceMode mode) { AddTorque(torque); }
		public void AddTorque(float x, float y, float z) { AddTorque(new Vector3(x, y, z)); }
		public void AddExplosionForce(float force, Vector3 position, float radius) { AddForce((transform.position - position).normalized * force); }
		public void AddExplosionForce(float force, Vector3 position, float radius, float upwards) { AddExplosionForce(force, position, radius); }
		public void Sleep() { sleeping = true; velocity = Vector3.zero; angularVelocity = Vector3.zero; }
		public void WakeUp() { sleeping = false; }
		public bool IsSleeping() { return sleeping; }
		public void MovePosition(Vector3 position) { transform.position = position; }
		public void MoveRotation(Quaternion rot) { transform.rotation = rot; }
		public Vector3 position { get { return transform.position; } set { transform.position = value; } }
		public Quaternion rotation { get { return transform.rotation; } set { transform.rotation = value; } }
	}

	public struct ContactPoint
	{
		public Vector3 point;
		public Vector3 normal;
		public Collider thisCollider;
		public Collider otherCollider;
	}

	public class Collision
	{
		public Collider collider;
		public Vector3 relativeVelocity;
		public ContactPoint[] contacts = new ContactPoint[0];
		public Transform transform { get { return collider != null ? collider.transform : null; } }
		public GameObject gameObject { get { return collider != null ? collider.gameObject : null; } }
		public Rigidbody rigidbody { get { return collider != null ? collider.attachedRigidbody : null; } }
	}

	public struct RaycastHit
	{
		public Vector3 point;
		public Vector3 normal;
		public float distance;
		Collider colliderValue;
		public Collider collider { get { return colliderValue; } internal set { colliderValue = value; } }
		public Transform transform { get { return colliderValue != null ? colliderValue.transform : null; } }
		public Rigidbody rigidbody { get { return colliderValue != null ? colliderValue.attachedRigidbody : null; } }
		public Vector2 textureCoord { get { return Vector2.zero; } }
	}

	public sealed class Physics
	{
		public const int kIgnoreRaycastLayer = 4;
		public const int kDefaultRaycastLayers = -5;
		public const int kAllLayers = -1;
		public const int IgnoreRaycastLayer = 4;
		public const int DefaultRaycastLayers = -5;
		public const int AllLayers = -1;
		public static Vector3 gravity = new Vector3(0f, -9.81f, 0f);
		static HashSet<long> ignored = new HashSet<long>();

		internal static RaycastHit MakeHit(Collider c, Ray ray, float d)
		{
			RaycastHit hit = new RaycastHit();
			hit.collider = c;
			hit.distance = d;
			hit.point = ray.GetPoint(d);
			Bounds b = c.bounds;
			Vector3 local = hit.point - b.center;
			Vector3 ext = b.extents;
			float ax = ext.x > 0 ? Mathf.Abs(local.x / ext.x) : 0f, ay = ext.y > 0 ? Mathf.Abs(local.y / ext.y) : 0f, az = ext.z > 0 ? Mathf.Abs(local.z / ext.z) : 0f;
			if (ax >= ay && ax >= az) hit.normal = new Vector3(Mathf.Sign(local.x), 0f, 0f);
			else if (ay >= az) hit.normal = new Vector3(0f, Mathf.Sign(local.y), 0f);
			else hit.normal = new Vector3(0f, 0f, Mathf.Sign(local.z));
			return hit;
		}

		public static RaycastHit[] RaycastAll(Ray ray, float distance, int layerMask)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (!c.enabled || ((1 << c.gameObject.layer) & layerMask) == 0) continue;
				float d;
				if (c.bounds.IntersectRay(ray, out d) && d <= distance) hits.Add(MakeHit(c, ray, d));
			}
			hits.Sort((a, b) => a.distance.CompareTo(b.distance));
			return hits.ToArray();
		}

		public static RaycastHit[] RaycastAll(Ray ray) { return RaycastAll(ray, Mathf.Infinity, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Ray ray, float distance) { return RaycastAll(ray, distance, DefaultRaycastLayers); }
		public static RaycastHit[] RaycastAll(Vector3 origin, Vector3 direction, float distance, int layerMask) { return RaycastAll(new Ray(origin, direction), distance, layerMask); }

		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance, int layerMask)
		{
			RaycastHit[] hits = RaycastAll(ray, distance, layerMask);
			hitInfo = hits.Length > 0 ? hits[0] : new RaycastHit();
			return hits.Length > 0;
		}

		public static bool Raycast(Ray ray, out RaycastHit hitInfo) { return Raycast(ray, out hitInfo, Mathf.Infinity, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray, out RaycastHit hitInfo, float distance) { return Raycast(ray, out hitInfo, distance, DefaultRaycastLayers); }
		public static bool Raycast(Ray ray) { RaycastHit h; return Raycast(ray, out h); }
		public static bool Raycast(Ray ray, float distance) { RaycastHit h; return Raycast(ray, out h, distance); }
		public static bool Raycast(Ray ray, float distance, int layerMask) { RaycastHit h; return Raycast(ray, out h, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction) { RaycastHit h; return Raycast(new Ray(origin, direction), out h); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, distance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, float distance, int layerMask) { RaycastHit h; return Raycast(new Ray(origin, direction), out h, distance, layerMask); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo) { return Raycast(new Ray(origin, direction), out hitInfo); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance) { return Raycast(new Ray(origin, direction), out hitInfo, distance); }
		public static bool Raycast(Vector3 origin, Vector3 direction, out RaycastHit hitInfo, float distance, int layerMask) { return Raycast(new Ray(origin, direction), out hitInfo, distance, layerMask); }

		public static bool Linecast(Vector3 start, Vector3 end) { return Raycast(start, end - start, Vector3.Distance(start, end)); }
		public static bool Linecast(Vector3 start, Vector3 end, int layerMask) { return Raycast(start, end - start, Vector3.Distance(start, end), layerMask); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo) { return Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end)); }
		public static bool Linecast(Vector3 start, Vector3 end, out RaycastHit hitInfo, int layerMask) { return Raycast(start, end - start, out hitInfo, Vector3.Distance(start, end), layerMask); }

		public static Collider[] OverlapSphere(Vector3 position, float radius) { return OverlapSphere(position, radius, AllLayers); }

		public static Collider[] OverlapSphere(Vector3 position, float radius, int layerMask)
		{
			List<Collider> list = new List<Collider>();
			foreach (Object o in Object.FindObjectsOfType(typeof(Collider)))
			{
				Collider c = (Collider)o;
				if (c.enabled && ((1 << c.gameObject.layer) & layerMask) != 0 && c.bounds.SqrDistance(position) <= radius * radius) list.Add(c);
			}
			return list.ToArray();
		}

		public static void IgnoreCollision(Collider collider1, Collider collider2) { IgnoreCollision(collider1, collider2, true); }

		public static void IgnoreCollision(Collider collider1, Collider collider2, bool ignore)
		{
			long key = ((long)collider1.GetInstanceID() << 32) ^ collider2.GetInstanceID();
			if (ignore) ignored.Add(key); else ignored.Remove(key);
		}

		public static void IgnoreLayerCollision(int layer1, int layer2) { }
		public static void IgnoreLayerCollision(int layer1, int layer2, bool ignore) { }
	}
}
