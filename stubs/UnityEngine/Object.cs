// Stand-in for Unity's UnityEngine.Object: identity, destroyed state, Instantiate and Find.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public enum HideFlags { None = 0, HideInHierarchy = 1, DontSave = 52, HideAndDontSave = 61 }

	public class Object
	{
		static int nextInstanceId;
		readonly int instanceId = ++nextInstanceId;
		string objectName = string.Empty;
		internal bool destroyed;

		public HideFlags hideFlags;

		public virtual string name {
			get { return objectName; }
			set { objectName = value; }
		}

		public int GetInstanceID() { return instanceId; }

		static bool IsNull(Object o) { return ReferenceEquals(o, null) || o.destroyed; }

		public static bool operator ==(Object a, Object b)
		{
			bool aNull = IsNull(a), bNull = IsNull(b);
			if (aNull || bNull) return aNull && bNull;
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }

		public static implicit operator bool(Object o) { return !IsNull(o); }

		public override bool Equals(object other)
		{
			Object o = other as Object;
			if (o == null && other != null && !(other is Object)) return false;
			return this == o;
		}

		public override int GetHashCode() { return instanceId; }

		public override string ToString() { return name + " (" + GetType().FullName + ")"; }

		public static void Destroy(Object obj) { Engine.Destroy(obj, 0f); }
		public static void Destroy(Object obj, float t) { Engine.Destroy(obj, t); }
		public static void DestroyImmediate(Object obj) { Engine.DestroyNow(obj); }
		public static void DestroyObject(Object obj) { Engine.Destroy(obj, 0f); }

		/// <summary>The GameObject itself, or a component's GameObject; null for anything else.</summary>
		internal static GameObject GameObjectOf(Object o) { return o as GameObject ?? (o is Component ? ((Component)o).gameObject : null); }

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = GameObjectOf(target);
			// A child object or a component on one here marks its root to survive scene loads.
			// Unity instead only warns that DontDestroyOnLoad works for root GameObjects, and
			// keeps nothing.
			if (go != null) go.transform.root.gameObject.dontDestroyOnLoad = true;
		}

		public static T Instantiate<T>(T original) where T : Object { return (T)Cloner.Clone(original, null, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent) where T : Object { return (T)Cloner.Clone(original, parent, false, null, null); }
		public static T Instantiate<T>(T original, Transform parent, bool worldPositionStays) where T : Object { return (T)Cloner.Clone(original, parent, worldPositionStays, null, null); }
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object { return (T)Cloner.Clone(original, null, true, position, rotation); }

		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }

		public static Object FindObjectOfType(Type type)
		{
			// Only components are searched in this stub, here and in FindObjectsOfType, so asking
			// for GameObject finds nothing. Unity returns active GameObjects too.
			foreach (GameObject go in Engine.LiveObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c)) return c;
			return null;
		}

		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> found = new List<T>();
			foreach (Object o in FindObjectsOfType(typeof(T))) found.Add((T)o);
			return found.ToArray();
		}

		public static Object[] FindObjectsOfType(Type type)
		{
			List<Object> found = new List<Object>();
			foreach (GameObject go in Engine.LiveObjects())
				if (go.activeInHierarchy)
					foreach (Component c in go.components)
						if (type.IsInstanceOfType(c)) found.Add(c);
			return found.ToArray();
		}
	}

	/// <summary>Copies an object tree as Instantiate does: serialized fields, references inside the tree pointed at the copies.</summary>
	static class Cloner
	{
		internal static Object Clone(Object original, Transform parent, bool worldSpace, Vector3? position, Quaternion? rotation)
		{
			if (original == null) throw new ArgumentException("The Object you want to instantiate is null.");
			GameObject sourceRoot = original as GameObject ?? (original as Component).gameObject;
			Dictionary<object, object> map = new Dictionary<object, object>();
			Engine.SuspendLifecycle();
			GameObject copy;
			try {
				copy = CopyTree(sourceRoot, map);
				copy.name = sourceRoot.name + "(Clone)";
				foreach (KeyValuePair<object, object> pair in new List<KeyValuePair<object, object>>(map))
					if (pair.Key is Component && !(pair.Key is Transform))
						CopyFields(pair.Key, pair.Value, map);
				Transform t = copy.transform;
				Transform src = sourceRoot.transform;
				if (position.HasValue) {
					t.SetParent(parent, false);
					t.position = position.Value;
					t.rotation = rotation.Value;
				} else if (parent != null) {
					if (worldSpace) {
						t.localPosition = src.position; t.localRotation = src.rotation;
						t.SetParent(parent, true);
					} else {
						t.SetParent(parent, false);
					}
				} else {
					t.localPosition = src.position;
					t.localRotation = src.rotation;
				}
			} finally {
				Engine.ResumeLifecycle();
			}
			if (original is GameObject) return copy;
			return (Object)map[original];
		}

		static GameObject CopyTree(GameObject source, Dictionary<object, object> map)
		{
			GameObject go = new GameObject(source.name, source.transform.GetType() == typeof(Transform) ? new Type[0] : new Type[] { source.transform.GetType() });
			go.SetActiveSilently(source.activeSelf);
			go.tag = source.tag;
			go.layer = source.layer;
			go.isStatic = source.isStatic;
			map[source] = go;
			Transform st = source.transform, ct = go.transform;
			ct.localPosition = st.localPosition;
			ct.localRotation = st.localRotation;
			ct.localScale = st.localScale;
			map[st] = ct;
			CopyFields(st, ct, map);
			foreach (Component c in source.components) {
				if (c is Transform) continue;
				Component nc = go.AddComponent(c.GetType());
				map[c] = nc;
			}
			foreach (Transform child in st.children) {
				GameObject childCopy = CopyTree(child.gameObject, map);
				childCopy.transform.SetParent(ct, false);
			}
			return go;
		}

		static readonly Dictionary<Type, List<FieldInfo>> fieldCache = new Dictionary<Type, List<FieldInfo>>();

		internal static List<FieldInfo> SerializedFields(Type type)
		{
			List<FieldInfo> list;
			if (fieldCache.TryGetValue(type, out list)) return list;
			list = new List<FieldInfo>();
			for (Type t = type; t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(Object) && t != typeof(object); t = t.BaseType) {
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (f.IsInitOnly || f.IsNotSerialized) continue;
					if (!f.IsPublic && f.GetCustomAttributes(typeof(SerializeField), true).Length == 0) continue;
					if (!IsSerializable(f.FieldType)) continue;
					list.Add(f);
				}
			}
			fieldCache[type] = list;
			return list;
		}

		static bool IsSerializable(Type t)
		{
			if (typeof(Delegate).IsAssignableFrom(t)) return false;
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)) return true;
			// Arrays and lists of arrays or lists pass this check and get copied, though Unity
			// does not serialize a container nested inside another container.
			if (t.IsArray) return IsSerializable(t.GetElementType());
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>)) return IsSerializable(t.GetGenericArguments()[0]);
			if (t.IsInterface || t.IsAbstract || t.IsGenericType) return false;
			return t.IsSerializable || (t.IsValueType && t.Namespace == "UnityEngine");
		}

		static void CopyFields(object source, object target, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in SerializedFields(source.GetType()))
				f.SetValue(target, CopyValue(f.GetValue(source), f.FieldType, map));
		}

		static object CopyValue(object value, Type type, Dictionary<object, object> map)
		{
			if (value == null) return null;
			Object uo = value as Object;
			if (!ReferenceEquals(uo, null)) {
				object mapped;
				return map.TryGetValue(uo, out mapped) ? mapped : value;
			}
			Type vt = value.GetType();
			if (vt.IsPrimitive || vt.IsEnum || vt == typeof(string)) return value;
			if (vt.IsArray) {
				Array src = (Array)value;
				Array dst = Array.CreateInstance(vt.GetElementType(), src.Length);
				for (int i = 0; i < src.Length; i++) dst.SetValue(CopyValue(src.GetValue(i), vt.GetElementType(), map), i);
				return dst;
			}
			if (vt.IsGenericType && vt.GetGenericTypeDefinition() == typeof(List<>)) {
				System.Collections.IList src = (System.Collections.IList)value;
				System.Collections.IList dst = (System.Collections.IList)Activator.CreateInstance(vt);
				foreach (object item in src) dst.Add(CopyValue(item, vt.GetGenericArguments()[0], map));
				return dst;
			}
			if (vt.IsValueType && vt.Namespace == "UnityEngine") return value;
			object copy = vt.IsValueType ? value : Activator.CreateInstance(vt, true);
			CopyFields(value, copy, map);
			return copy;
		}
	}
}
