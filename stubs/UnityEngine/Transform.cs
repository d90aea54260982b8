// Stand-in for the Unity engine's Transform and RectTransform (UnityEngine), for the .NET build: the
// hierarchy (parent, children, sibling order, Find) and positions that simply add up the parent chain.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Transform : Component, IEnumerable
	{
		internal List<Transform> children = new List<Transform>();
		Transform m_parent;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;

		public Transform parent
		{
			get { return m_parent; }
			set { SetParent(value, true); }
		}

		public Vector3 position
		{
			get { return (object)m_parent == null ? localPosition : m_parent.position + localPosition; }
			set { localPosition = (object)m_parent == null ? value : value - m_parent.position; }
		}

		public Transform root
		{
			get
			{
				Transform t = this;
				while ((object)t.m_parent != null) t = t.m_parent;
				return t;
			}
		}

		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }

		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			if ((object)p == m_parent) return;
			for (Transform t = p; (object)t != null; t = t.m_parent)
				if (t == this) return;
			Vector3 world = position;
			if ((object)m_parent != null) m_parent.children.Remove(this);
			m_parent = p;
			if ((object)p != null) p.children.Add(this);
			if (worldPositionStays) position = world;
			Engine.Sync(gameObject);
		}

		public void SetAsFirstSibling() { SetSiblingIndex(0); }
		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }
		/// <summary>
		/// A root here always reports 0 and SetSiblingIndex below ignores it, where Unity also
		/// orders root objects within their scene.
		/// </summary>
		public int GetSiblingIndex() { return (object)m_parent == null ? 0 : m_parent.children.IndexOf(this); }
		public void SetSiblingIndex(int index)
		{
			if ((object)m_parent == null) return;
			List<Transform> list = m_parent.children;
			list.Remove(this);
			list.Insert(System.Math.Max(0, System.Math.Min(index, list.Count)), this);
		}

		// A direct child by name (inactive ones too), or a path "a/b/c" down the children.
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
			{
				Transform found = null;
				foreach (Transform c in t.children)
					if (!c.destroyed && c.name == part) { found = c; break; }
				if (found == null) return null;
				t = found;
			}
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }

		public IEnumerator GetEnumerator() { return new List<Transform>(children).GetEnumerator(); }

		internal virtual void CopyTo(Transform t)
		{
			t.localPosition = localPosition;
			t.localScale = localScale;
		}

		// Puts t in this transform's place in the hierarchy (AddComponent<RectTransform> on a plain object).
		internal void ReplaceWith(Transform t)
		{
			t.m_parent = m_parent;
			if ((object)m_parent != null) m_parent.children[m_parent.children.IndexOf(this)] = t;
			t.children = children;
			foreach (Transform c in children) c.m_parent = t;
			children = new List<Transform>();
			m_parent = null;
			destroyed = true;
		}

		internal void Detach()
		{
			if ((object)m_parent != null) m_parent.children.Remove(this);
			m_parent = null;
		}
	}

	public class RectTransform : Transform
	{
		public enum Axis { Horizontal, Vertical }

		public Vector2 sizeDelta = new Vector2(100, 100);
		public Vector2 pivot = new Vector2(0.5f, 0.5f);

		public Rect rect
		{
			get { return new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y); }
		}

		/// <summary>
		/// With no anchors in this stub, size goes straight into sizeDelta; in Unity that only
		/// holds when the anchors on that axis coincide, otherwise sizeDelta is added to the span
		/// between them.
		/// </summary>
		public void SetSizeWithCurrentAnchors(Axis axis, float size)
		{
			if (axis == Axis.Horizontal) sizeDelta.x = size;
			else sizeDelta.y = size;
		}

		internal override void CopyTo(Transform t)
		{
			base.CopyTo(t);
			if (t is RectTransform r)
			{
				r.sizeDelta = sizeDelta;
				r.pivot = pivot;
			}
		}
	}
}
