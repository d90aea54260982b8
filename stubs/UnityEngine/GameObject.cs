// Stand-in for the Unity engine's GameObject (UnityEngine), for the .NET build: components, activation
// (Awake/OnEnable/OnDisable through Engine.Sync), tags and GameObject.Find.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal List<Component> components = new List<Component>();
		internal bool keepOnLoad;
		Transform m_transform;
		public bool activeSelf { get; internal set; }
		/// <summary>
		/// A plain field, so any string can be set, where Unity throws for a tag that is not
		/// defined in the project.
		/// </summary>
		public string tag = "Untagged";

		public GameObject(string name) : this(name, new Type[0]) { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			activeSelf = true;
			m_transform = Array.IndexOf(components, typeof(RectTransform)) >= 0 ? new RectTransform() : new Transform();
			Attach(m_transform);
			Engine.objects.Add(this);
			foreach (Type t in components)
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public Transform transform { get { return m_transform; } }
		public GameObject gameObject { get { return this; } }

		public bool activeInHierarchy
		{
			get
			{
				for (Transform t = m_transform; (object)t != null; t = t.parent)
					if (!t.gameObject.activeSelf) return false;
				return !destroyed;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelf == value || destroyed) return;
			activeSelf = value;
			Engine.Sync(this);
		}

		internal void Attach(Component c)
		{
			c.m_gameObject = this;
			components.Add(c);
			if (c is MonoBehaviour mb) Engine.behaviours.Add(mb);
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				if (type != typeof(RectTransform)) return m_transform;
				if (!(m_transform is RectTransform))
				{
					RectTransform rt = new RectTransform();
					rt.m_gameObject = this;
					m_transform.CopyTo(rt);
					m_transform.ReplaceWith(rt);
					components[components.IndexOf(m_transform)] = rt;
					m_transform = rt;
				}
				return m_transform;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			Engine.Sync(this, c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }
		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}
		public T[] GetComponents<T>() { return Collect<T>(false, false).ToArray(); }

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }
		public T GetComponentInChildren<T>(bool includeInactive)
		{
			List<T> list = Collect<T>(true, includeInactive, true);
			return list.Count > 0 ? list[0] : default(T);
		}
		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }
		public T[] GetComponentsInChildren<T>(bool includeInactive) { return Collect<T>(true, includeInactive).ToArray(); }

		public T GetComponentInParent<T>()
		{
			// Unlike Unity, whose default skips components on inactive objects, this walks every
			// parent, active or not, and returns the first match from the object itself upward.
			for (Transform t = m_transform; (object)t != null; t = t.parent)
			{
				T c = t.gameObject.GetComponent<T>();
				if (c != null) return c;
			}
			return default(T);
		}

		internal List<T> Collect<T>(bool children, bool includeInactive, bool first = false)
		{
			List<T> list = new List<T>();
			Collect(list, children, includeInactive, first);
			return list;
		}

		void Collect<T>(List<T> list, bool children, bool includeInactive, bool first)
		{
			if (!includeInactive && !activeInHierarchy) return;
			foreach (Component c in components)
				if (!c.destroyed && c is T t)
				{
					list.Add(t);
					if (first) return;
				}
			if (children)
				foreach (Transform child in m_transform.children)
				{
					child.gameObject.Collect(list, true, includeInactive, first);
					if (first && list.Count > 0) return;
				}
		}

		// Finds an active object by name, or by a path "A/B/C" (a leading '/' means from a root).
		public static GameObject Find(string name)
		{
			string[] parts = name.TrimStart('/').Split('/');
			foreach (GameObject go in Engine.objects)
			{
				if (go.destroyed || go.name != parts[0] || !go.activeInHierarchy) continue;
				if (name.StartsWith("/") && go.transform.parent != null) continue;
				Transform t = go.transform;
				for (int i = 1; i < parts.Length && t != null; i++) t = t.Find(parts[i]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
	}
}
