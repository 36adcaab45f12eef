// Stand-in for UnityEngine.Transform (Unity 4): the hierarchy, local and world position,
// rotation and scale, computed for real.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum Space { World = 0, Self = 1 }

	public class Transform : Component, IEnumerable
	{
		[NonSerialized] internal Transform parentValue;
		[NonSerialized] internal List<Transform> children = new List<Transform>();
		Vector3 localPositionValue = Vector3.zero;
		Quaternion localRotationValue = Quaternion.identity;
		Vector3 localScaleValue = Vector3.one;

		public Vector3 localPosition { get { return localPositionValue; } set { localPositionValue = value; } }
		public Quaternion localRotation { get { return localRotationValue; } set { localRotationValue = value; } }
		public Vector3 localScale { get { return localScaleValue; } set { localScaleValue = value; } }

		public Vector3 localEulerAngles
		{
			get { return localRotationValue.eulerAngles; }
			set { localRotationValue = Quaternion.Euler(value); }
		}

		public Transform parent
		{
			get { return parentValue; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform newParent) { SetParent(newParent, true); }

		public void SetParent(Transform newParent, bool worldPositionStays)
		{
			if (ReferenceEquals(newParent, parentValue)) return;
			Vector3 pos = position;
			Quaternion rot = rotation;
			Vector3 scale = lossyScale;
			if (!ReferenceEquals(parentValue, null)) parentValue.children.Remove(this);
			parentValue = newParent;
			if (!ReferenceEquals(newParent, null)) newParent.children.Add(this);
			if (worldPositionStays)
			{
				position = pos;
				rotation = rot;
				Vector3 ps = ReferenceEquals(newParent, null) ? Vector3.one : newParent.lossyScale;
				localScaleValue = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}

		static float Div(float a, float b) { return b == 0f ? a : a / b; }

		public Transform root
		{
			get
			{
				Transform t = this;
				while (!ReferenceEquals(t.parentValue, null)) t = t.parentValue;
				return t;
			}
		}

		public int childCount { get { return children.Count; } }

		[Obsolete("use Transform.childCount instead.")]
		public int GetChildCount() { return children.Count; }

		public Transform GetChild(int index)
		{
			if (index < 0 || index >= children.Count) throw new UnityException("Transform child out of bounds");
			return children[index];
		}

		public void DetachChildren()
		{
			foreach (Transform c in children.ToArray()) c.parent = null;
		}

		public bool IsChildOf(Transform other)
		{
			for (Transform t = this; !ReferenceEquals(t, null); t = t.parentValue)
				if (ReferenceEquals(t, other)) return true;
			return false;
		}

		public Transform Find(string name)
		{
			Transform current = this;
			foreach (string part in name.Split('/'))
			{
				Transform next = null;
				foreach (Transform c in current.children)
					if (Object.IsAlive(c) && c.name == part) { next = c; break; }
				if (ReferenceEquals(next, null)) return null;
				current = next;
			}
			return current;
		}

		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public int GetSiblingIndex() { return ReferenceEquals(parentValue, null) ? 0 : parentValue.children.IndexOf(this); }

		public void SetAsFirstSibling()
		{
			if (ReferenceEquals(parentValue, null)) return;
			parentValue.children.Remove(this);
			parentValue.children.Insert(0, this);
		}

		public void SetAsLastSibling()
		{
			if (ReferenceEquals(parentValue, null)) return;
			parentValue.children.Remove(this);
			parentValue.children.Add(this);
		}

		// --- world space ---

		public Matrix4x4 localToWorldMatrix
		{
			get
			{
				Matrix4x4 local = Matrix4x4.TRS(localPositionValue, localRotationValue, localScaleValue);
				return ReferenceEquals(parentValue, null) ? local : parentValue.localToWorldMatrix * local;
			}
		}

		public Matrix4x4 worldToLocalMatrix { get { return localToWorldMatrix.inverse; } }

		public Vector3 position
		{
			get { return ReferenceEquals(parentValue, null) ? localPositionValue : parentValue.TransformPoint(localPositionValue); }
			set { localPositionValue = ReferenceEquals(parentValue, null) ? value : parentValue.InverseTransformPoint(value); }
		}

		public Quaternion rotation
		{
			get { return ReferenceEquals(parentValue, null) ? localRotationValue : parentValue.rotation * localRotationValue; }
			set { localRotationValue = ReferenceEquals(parentValue, null) ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}

		public Vector3 eulerAngles
		{
			get { return rotation.eulerAngles; }
			set { rotation = Quaternion.Euler(value); }
		}

		public Vector3 lossyScale
		{
			get
			{
				if (ReferenceEquals(parentValue, null)) return localScaleValue;
				return Vector3.Scale(parentValue.lossyScale, localScaleValue);
			}
		}

		public Vector3 forward
		{
			get { return rotation * Vector3.forward; }
			set { rotation = Quaternion.LookRotation(value); }
		}

		public Vector3 right
		{
			get { return rotation * Vector3.right; }
			set { rotation = Quaternion.FromToRotation(Vector3.right, value); }
		}

		public Vector3 up
		{
			get { return rotation * Vector3.up; }
			set { rotation = Quaternion.FromToRotation(Vector3.up, value); }
		}

		public Vector3 TransformPoint(Vector3 p) { return localToWorldMatrix.MultiplyPoint3x4(p); }
		public Vector3 TransformPoint(float x, float y, float z) { return TransformPoint(new Vector3(x, y, z)); }
		public Vector3 InverseTransformPoint(Vector3 p) { return worldToLocalMatrix.MultiplyPoint3x4(p); }
		public Vector3 InverseTransformPoint(float x, float y, float z) { return InverseTransformPoint(new Vector3(x, y, z)); }
		public Vector3 TransformDirection(Vector3 d) { return rotation * d; }
		public Vector3 TransformDirection(float x, float y, float z) { return TransformDirection(new Vector3(x, y, z)); }
		public Vector3 InverseTransformDirection(Vector3 d) { return Quaternion.Inverse(rotation) * d; }
		public Vector3 InverseTransformDirection(float x, float y, float z) { return InverseTransformDirection(new Vector3(x, y, z)); }
		public Vector3 TransformVector(Vector3 v) { return localToWorldMatrix.MultiplyVector(v); }

		// --- movement ---

		public void Translate(Vector3 translation) { Translate(translation, Space.Self); }

		public void Translate(Vector3 translation, Space relativeTo)
		{
			if (relativeTo == Space.World) position += translation;
			else position += TransformDirection(translation);
		}

		public void Translate(float x, float y, float z) { Translate(new Vector3(x, y, z), Space.Self); }
		public void Translate(float x, float y, float z, Space relativeTo) { Translate(new Vector3(x, y, z), relativeTo); }
		public void Translate(Vector3 translation, Transform relativeTo)
		{
			if (ReferenceEquals(relativeTo, null)) position += translation;
			else position += relativeTo.TransformDirection(translation);
		}

		public void Rotate(Vector3 eulerAngles) { Rotate(eulerAngles, Space.Self); }

		public void Rotate(Vector3 eulerAngles, Space relativeTo)
		{
			Quaternion q = Quaternion.Euler(eulerAngles);
			if (relativeTo == Space.Self) localRotationValue = localRotationValue * q;
			else rotation = q * rotation;
		}

		public void Rotate(float x, float y, float z) { Rotate(new Vector3(x, y, z), Space.Self); }
		public void Rotate(float x, float y, float z, Space relativeTo) { Rotate(new Vector3(x, y, z), relativeTo); }
		public void Rotate(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

		public void Rotate(Vector3 axis, float angle, Space relativeTo)
		{
			if (relativeTo == Space.Self) localRotationValue = localRotationValue * Quaternion.AngleAxis(angle, axis);
			else rotation = Quaternion.AngleAxis(angle, axis) * rotation;
		}

		public void RotateAround(Vector3 point, Vector3 axis, float angle)
		{
			Quaternion q = Quaternion.AngleAxis(angle, axis);
			position = point + q * (position - point);
			rotation = q * rotation;
		}

		[Obsolete("use Transform.Rotate instead.")]
		public void RotateAround(Vector3 axis, float angle) { Rotate(axis, angle, Space.World); }

		[Obsolete("use Transform.Rotate instead.")]
		public void RotateAroundLocal(Vector3 axis, float angle) { Rotate(axis, angle, Space.Self); }

		public void LookAt(Transform target) { LookAt(target.position, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }

		public void LookAt(Vector3 worldPosition, Vector3 worldUp)
		{
			Vector3 dir = worldPosition - position;
			if (dir.sqrMagnitude > 0f) rotation = Quaternion.LookRotation(dir, worldUp);
		}
	}

	public class UnityException : Exception
	{
		public UnityException() { }
		public UnityException(string message) : base(message) { }
	}
}
