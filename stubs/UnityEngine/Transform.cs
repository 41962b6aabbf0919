// Part of the stand-in for the Unity engine: Transform, a real parent/child hierarchy.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine {
	// World pose = parent's pose applied to the local position, rotation and scale.
	public class Transform : Component, IEnumerable {
		internal Transform p;
		internal List<Transform> children = new List<Transform>();
		Vector3 lp = Vector3.zero, ls = Vector3.one;
		Quaternion lr = Quaternion.identity;

		internal IEnumerable<Transform> Subtree() {
			yield return this;
			foreach (Transform c in children.ToArray())
				foreach (Transform d in c.Subtree()) yield return d;
		}

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 position {
			get => p is null ? lp : p.TransformPoint(lp);
			set => lp = p is null ? value : p.InverseTransformPoint(value);
		}
		public Quaternion rotation {
			get => p is null ? lr : p.rotation * lr;
			set => lr = p is null ? value : Quaternion.Inverse(p.rotation) * value;
		}
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
		// Per axis; a rotated parent with non-uniform scale is not exact.
		public Vector3 lossyScale => p is null ? ls : Vector3.Scale(p.lossyScale, ls);
		public Vector3 forward { get => rotation * Vector3.forward; set => rotation = Quaternion.LookRotation(value); }
		public Vector3 right { get => rotation * Vector3.right; set => rotation = Quaternion.FromToRotation(Vector3.right, value); }
		public Vector3 up { get => rotation * Vector3.up; set => rotation = Quaternion.FromToRotation(Vector3.up, value); }

		public Transform parent { get => p; set => SetParent(value, true); }
		public void SetParent(Transform parent) { SetParent(parent, true); }
		public void SetParent(Transform parent, bool worldPositionStays) {
			if (ReferenceEquals(parent, p)) return;
			for (Transform a = parent; !(a is null); a = a.p)
				if (ReferenceEquals(a, this)) { Debug.LogError("Cannot make a transform a child of itself or its children"); return; }
			Vector3 pos = position, scale = lossyScale;
			Quaternion rot = rotation;
			p?.children.Remove(this);
			p = parent;
			parent?.children.Add(this);
			if (worldPositionStays) {
				position = pos;
				rotation = rot;
				Vector3 ps = parent is null ? Vector3.one : parent.lossyScale;
				ls = new Vector3(Div(scale.x, ps.x), Div(scale.y, ps.y), Div(scale.z, ps.z));
			}
			if (!(parent is null) && parent.go.isAsset) Engine.MakeAsset(go);
			Engine.UpdateActivation(go);
		}
		static float Div(float a, float b) => b == 0f ? 0f : a / b;

		public Transform root { get { Transform t = this; while (!(t.p is null)) t = t.p; return t; } }
		public int childCount => children.Count;
		/// <summary>
		/// An index out of range throws ArgumentOutOfRangeException from the list here; Unity
		/// throws a UnityException.
		/// </summary>
		public Transform GetChild(int index) => children[index];
		// A child by name, inactive ones too, or a path of names such as "a/b".
		public Transform Find(string name) {
			Transform t = this;
			foreach (string part in name.Split('/'))
				if ((t = t.children.Find(c => c.go.name == part)) is null) return null;
			return t;
		}
		public Transform FindChild(string name) => Find(name);
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();

		public Vector3 TransformPoint(Vector3 v) {
			Vector3 r = lp + lr * Vector3.Scale(ls, v);
			return p is null ? r : p.TransformPoint(r);
		}
		public Vector3 InverseTransformPoint(Vector3 v) {
			Vector3 l = Quaternion.Inverse(lr) * ((p is null ? v : p.InverseTransformPoint(v)) - lp);
			return new Vector3(Div(l.x, ls.x), Div(l.y, ls.y), Div(l.z, ls.z));
		}

		public void LookAt(Transform target) { LookAt(target, Vector3.up); }
		public void LookAt(Transform target, Vector3 worldUp) { if (target) LookAt(target.position, worldUp); }
		public void LookAt(Vector3 worldPosition) { LookAt(worldPosition, Vector3.up); }
		public void LookAt(Vector3 worldPosition, Vector3 worldUp) {
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1E-12f) rotation = Quaternion.LookRotation(d, worldUp);
		}
	}
}
