// Stand-in for the Unity engine's Object (UnityEngine), for the .NET build: names, "destroyed equals null",
// Instantiate (a deep clone of a GameObject tree with references remapped), Destroy and the Find functions.
#pragma warning disable SYSLIB0050 // the [Serializable]/[NonSerialized] flags say what Unity would clone
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	public class Object
	{
		internal bool destroyed;
		string m_name = "";

		public string name
		{
			get { return GetName(); }
			set { SetName(value); }
		}

		internal virtual string GetName() { return m_name; }
		internal virtual void SetName(string value) { m_name = value; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }
		public override bool Equals(object other) { return ReferenceEquals(this, other) || (other == null && destroyed); }
		public override int GetHashCode() { return RuntimeHelpers.GetHashCode(this); }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }
		public static bool operator ==(Object a, Object b)
		{
			bool an = IsNull(a), bn = IsNull(b);
			return an || bn ? an && bn : ReferenceEquals(a, b);
		}
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }

		// --- Instantiate ---
		public static T Instantiate<T>(T original) where T : Object { return (T)Instantiate((Object)original); }
		public static Object Instantiate(Object original) { return Cloner.Clone(original); }

		// --- Destroy ---
		public static void Destroy(Object obj) { Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t)
		{
			if (obj) Engine.pendingDestroys.Add(new KeyValuePair<Object, float>(obj, Time.time + t));
		}
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }

		/// <summary>
		/// A child here marks its root as kept, where Unity keeps only root objects this way and
		/// for a child just logs a warning.
		/// </summary>
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go) go.transform.root.gameObject.keepOnLoad = true;
		}

		// --- Find ---
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		/// <summary>
		/// Only components on active objects are searched, so asking for GameObject or another type
		/// that is not a component gives null in this stub, where Unity's FindObjectOfType also
		/// finds GameObjects.
		/// </summary>
		public static Object FindObjectOfType(Type type)
		{
			foreach (GameObject go in Engine.objects)
				if (!go.destroyed && go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c)) return c;
			return null;
		}
	}

	// Clones GameObject trees: fields of the engine's own classes are all copied, those of game scripts
	// as Unity serializes them (public or [SerializeField]); references into the tree point at the clones.
	static class Cloner
	{
		static Assembly stubs = typeof(Object).Assembly;

		internal static Object Clone(Object original)
		{
			if (!original) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject srcGo = original as GameObject ?? (original as Component)?.gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			if (srcGo == null)
			{
				Object copy = (Object)RuntimeHelpers.GetUninitializedObject(original.GetType());
				CopyFields(original, copy, map, true);
				copy.destroyed = false;
				copy.name = original.name + "(Clone)";
				return copy;
			}
			Engine.suspend++;
			GameObject root;
			try
			{
				root = CloneTree(srcGo, null, map);
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
					if (pair.Key is Component c && !(c is Transform)) CopyFields(c, pair.Value, map, false);
				root.name = srcGo.name + "(Clone)";
				root.transform.localPosition = srcGo.transform.position;
			}
			finally { Engine.suspend--; }
			Engine.Sync(root);
			return (Object)map[original];
		}

		static GameObject CloneTree(GameObject src, Transform parent, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(src.name, src.transform is RectTransform ? new Type[] { typeof(RectTransform) } : new Type[0]);
			map[src] = go;
			map[src.transform] = go.transform;
			go.activeSelf = src.activeSelf;
			go.tag = src.tag;
			src.transform.CopyTo(go.transform);
			if (parent != null) go.transform.SetParent(parent, false);
			foreach (Component c in src.components)
			{
				if (c is Transform) continue;
				Component nc;
				ConstructorInfo ctor = c.GetType().GetConstructor(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
				nc = ctor != null ? (Component)ctor.Invoke(null) : (Component)RuntimeHelpers.GetUninitializedObject(c.GetType());
				go.Attach(nc);
				map[c] = nc;
			}
			foreach (Transform child in src.transform.children) CloneTree(child.gameObject, go.transform, map);
			return go;
		}

		static void CopyFields(object src, object dst, Dictionary<object, object> map, bool all)
		{
			for (Type t = src.GetType(); t != null && t != typeof(object); t = t.BaseType)
			{
				if (t == typeof(Object) || t == typeof(Component) || t == typeof(MonoBehaviour)) continue;
				bool copyAll = all || t.Assembly == stubs;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (!copyAll && !Serialized(f)) continue;
					f.SetValue(dst, CopyValue(f.GetValue(src), map));
				}
			}
		}

		static bool Serialized(FieldInfo f)
		{
			if (f.IsInitOnly || (f.Attributes & FieldAttributes.NotSerialized) != 0) return false;
			if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) return false;
			return SerializableType(f.FieldType, true);
		}

		static bool SerializableType(Type t, bool allowList)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			if (t.IsArray) return allowList && t.GetArrayRank() == 1 && SerializableType(t.GetElementType(), false);
			if (t.IsGenericType) return allowList && t.GetGenericTypeDefinition() == typeof(List<>) && SerializableType(t.GetGenericArguments()[0], false);
			if (t.IsAbstract || t.IsInterface || typeof(Delegate).IsAssignableFrom(t)) return false;
			return t.Assembly == stubs || SerializableClass(t);
		}

		static bool SerializableClass(Type t)
		{
			return (t.Attributes & TypeAttributes.Serializable) != 0 && !(t.Namespace ?? "").StartsWith("System");
		}

		static object CopyValue(object v, Dictionary<object, object> map)
		{
			object done;
			if (v is Delegate d)   // a listener on an object of the tree calls the clone's object
				return d.Target is Object && d.GetInvocationList().Length == 1 && map.TryGetValue(d.Target, out done)
					? Delegate.CreateDelegate(d.GetType(), done, d.Method) : v;
			// Null stays null in this stub, where Unity gives a serialized field of a class, array
			// or list type a new empty value; and through the map, two fields sharing one object
			// end up sharing one copy, where Unity serializes such objects inline and copies each
			// field's object separately.
			if (v == null || v is string || v.GetType().IsValueType) return v;
			if (map.TryGetValue(v, out done)) return done;
			if (v is Object) return v;
			Type t = v.GetType();
			if (v is Array a)
			{
				if (a.Rank != 1) return v;
				Array na = Array.CreateInstance(t.GetElementType(), a.Length);
				map[v] = na;
				for (int i = 0; i < a.Length; i++) na.SetValue(CopyValue(a.GetValue(i), map), i);
				return na;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList nl = (IList)Activator.CreateInstance(t);
				map[v] = nl;
				foreach (object e in (IList)v) nl.Add(CopyValue(e, map));
				return nl;
			}
			if (t.Assembly != stubs && !SerializableClass(t)) return v;
			object copy = RuntimeHelpers.GetUninitializedObject(t);
			map[v] = copy;
			CopyFields(v, copy, map, true);
			return copy;
		}
	}
}
