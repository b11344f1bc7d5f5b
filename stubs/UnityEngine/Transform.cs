// Stand-in for the engine's Transform: a parent/child hierarchy of local position, rotation and scale,
// with world values composed through the parents.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	public class Transform : Component, IEnumerable {
		internal Transform parentValue;
		internal readonly List<Transform> children = new List<Transform>();
		Vector3 _localPosition;
		Quaternion _localRotation = Quaternion.identity;
		Vector3 _localScale = Vector3.one;
		Vector3? eulerHint;

		public Vector3 localPosition { get { return _localPosition; } set { _localPosition = value; } }
		public Quaternion localRotation { get { return _localRotation; } set { _localRotation = value; eulerHint = null; } }
		public Vector3 localScale { get { return _localScale; } set { _localScale = value; } }
		public Vector3 localEulerAngles {
			get { return eulerHint ?? _localRotation.eulerAngles; }
			set { _localRotation = Quaternion.Euler(value); eulerHint = value; }
		}

		public Transform parent {
			get { return parentValue; }
			set {
				Vector3 pos = position, scale = lossyScale;
				Quaternion rot = rotation;
				SetParentKeepLocal(value);
				position = pos;
				rotation = rot;
				Vector3 ps = parentValue == null ? Vector3.one : parentValue.lossyScale;
				_localScale = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
		}
		public void SetParent(Transform p) { parent = p; }
		public void SetParent(Transform p, bool worldPositionStays) { if (worldPositionStays) parent = p; else SetParentKeepLocal(p); }
		internal void SetParentKeepLocal(Transform p) {
			if (parentValue != null) parentValue.children.Remove(this);
			parentValue = p;
			if (p != null) p.children.Add(this);
		}
		static float Div(float a, float b) { return b == 0 ? a : a / b; }

		public Transform root { get { return parentValue == null ? this : parentValue.root; } }
		public int childCount { get { return children.Count; } }
		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list here, where Unity
		/// throws UnityException.
		/// </summary>
		public Transform GetChild(int i) { return children[i]; }
		public Transform FindChild(string name) { return Find(name); }
		public Transform Find(string path) {
			Transform t = this;
			foreach (string part in path.Split('/')) {
				Transform next = null;
				foreach (Transform c in t.children) if (c.name == part) { next = c; break; }
				if (next == null) return null;
				t = next;
			}
			return t;
		}
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
		internal void Collect(List<GameObject> list) {
			list.Add(gameObject);
			foreach (Transform c in children.ToArray()) c.Collect(list);
		}

		public Vector3 TransformPoint(Vector3 p) {
			Vector3 inParent = _localPosition + _localRotation * Vector3.Scale(_localScale, p);
			return parentValue == null ? inParent : parentValue.TransformPoint(inParent);
		}
		public Vector3 InverseTransformPoint(Vector3 w) {
			Vector3 inParent = parentValue == null ? w : parentValue.InverseTransformPoint(w);
			Vector3 p = Quaternion.Inverse(_localRotation) * (inParent - _localPosition);
			return new Vector3(Div(p.x, _localScale.x), Div(p.y, _localScale.y), Div(p.z, _localScale.z));
		}

		public Vector3 position {
			get { return parentValue == null ? _localPosition : parentValue.TransformPoint(_localPosition); }
			set { _localPosition = parentValue == null ? value : parentValue.InverseTransformPoint(value); }
		}
		public Quaternion rotation {
			get { return parentValue == null ? _localRotation : parentValue.rotation * _localRotation; }
			set { localRotation = parentValue == null ? value : Quaternion.Inverse(parentValue.rotation) * value; }
		}
		public Vector3 eulerAngles {
			get { return parentValue == null ? localEulerAngles : rotation.eulerAngles; }
			set { if (parentValue == null) localEulerAngles = value; else rotation = Quaternion.Euler(value); }
		}
		/// <summary>
		/// Multiplies the scales of the chain axis by axis and ignores the parents' rotations,
		/// unlike Unity, whose lossyScale takes rotated parents into account as far as a vector
		/// can.
		/// </summary>
		public Vector3 lossyScale { get { return parentValue == null ? _localScale : Vector3.Scale(parentValue.lossyScale, _localScale); } }
		public Vector3 forward { get { return rotation * Vector3.forward; } set { rotation = Quaternion.LookRotation(value); } }
		public Vector3 right { get { return rotation * Vector3.right; } set { rotation = Quaternion.FromToRotation(Vector3.right, value); } }

		public void Rotate(Vector3 euler) { Rotate(euler, Space.Self); }
		public void Rotate(Vector3 euler, Space space) {
			Quaternion q = Quaternion.Euler(euler);
			if (space == Space.Self) localRotation = _localRotation * q; else rotation = q * rotation;
		}
		internal void CopyLocal(Transform from) {
			_localPosition = from._localPosition; _localRotation = from._localRotation; _localScale = from._localScale; eulerHint = from.eulerHint;
		}
	}
}
