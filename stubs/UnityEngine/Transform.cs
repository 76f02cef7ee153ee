// Unity エンジンの代役 (stand-in): Transform。親子関係、ワールド/ローカル位置、z 回転、スケール。
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal Transform parentT;
		internal readonly List<Transform> children = new List<Transform>();
		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		float angle;	// z 回転 (度)

		public Transform parent
		{
			get { return parentT; }
			set { SetParent(value, true); }
		}

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 pos = position;
			float rot = WorldAngle;
			Vector3 scale = lossyScale;
			bool wasActive = owner.activeInHierarchy;
			if (parentT != null) parentT.children.Remove(this);
			parentT = p;
			if (p != null) p.children.Add(this);
			if (worldPositionStays)
			{
				Vector3 ps = p == null ? new Vector3(1, 1, 1) : p.lossyScale;
				localScale = new Vector3(scale.x / ps.x, scale.y / ps.y, scale.z / ps.z);
				angle = rot - (p == null ? 0 : p.WorldAngle);
				position = pos;
			}
			if (wasActive != owner.activeInHierarchy) Host.ActiveChanged(owner, !wasActive);
		}

		public Transform root { get { return parentT == null ? this : parentT.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.children.Find(c => c.name == part);
				if (t == null) return null;
			}
			return t;
		}
		public Transform FindChild(string path) { return Find(path); }

		float WorldAngle { get { return angle + (parentT == null ? 0 : parentT.WorldAngle); } }

		static Vector3 RotateZ(Vector3 v, float degrees)
		{
			float r = degrees * Mathf.PI / 180f, c = (float)System.Math.Cos(r), s = (float)System.Math.Sin(r);
			return new Vector3(v.x * c - v.y * s, v.x * s + v.y * c, v.z);
		}

		public Vector3 TransformPoint(Vector3 p)
		{
			Vector3 v = localPosition + RotateZ(new Vector3(p.x * localScale.x, p.y * localScale.y, p.z * localScale.z), angle);
			return parentT == null ? v : parentT.TransformPoint(v);
		}
		public Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = RotateZ((parentT == null ? p : parentT.InverseTransformPoint(p)) - localPosition, -angle);
			return new Vector3(v.x / localScale.x, v.y / localScale.y, v.z / localScale.z);
		}

		public Vector3 position
		{
			get { return parentT == null ? localPosition : parentT.TransformPoint(localPosition); }
			set { localPosition = parentT == null ? value : parentT.InverseTransformPoint(value); }
		}
		public Vector3 lossyScale
		{
			get
			{
				Vector3 s = parentT == null ? new Vector3(1, 1, 1) : parentT.lossyScale;
				return new Vector3(s.x * localScale.x, s.y * localScale.y, s.z * localScale.z);
			}
		}
		public Quaternion localRotation
		{
			get { return Quaternion.Euler(0, 0, angle); }
			set { angle = value.eulerAngles.z; }
		}
		public Quaternion rotation
		{
			get { return Quaternion.Euler(0, 0, WorldAngle); }
			set { angle = value.eulerAngles.z - (parentT == null ? 0 : parentT.WorldAngle); }
		}
		public Vector3 eulerAngles
		{
			// Here x and y are always 0, and z is the sum of the local angles up the parent chain,
			// not wrapped into [0, 360), unlike Unity, which wraps every angle into that range.
			get { return new Vector3(0, 0, WorldAngle); }
			set { rotation = Quaternion.Euler(value.x, value.y, value.z); }
		}
		/// <summary>
		/// Both Rotate overloads add only the z angle and ignore x and y, unlike Unity, which
		/// rotates about all three axes.
		/// </summary>
		public void Rotate(Vector3 euler) { angle += euler.z; }
		public void Rotate(float x, float y, float z) { angle += z; }
	}
}
