// Stand-in for Unity's GameObject: active state, tag, layer, components, Find and messages.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver = 0, DontRequireReceiver = 1 }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal Transform transformComponent;
		bool activeSelfState = true;
		string tagName = "Untagged";
		internal bool dontDestroyOnLoad;
		internal bool isAsset;

		public int layer;
		public bool isStatic;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name) : this(name, new Type[0]) { }

		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			Type transformType = typeof(Transform);
			foreach (Type t in components)
				if (typeof(Transform).IsAssignableFrom(t)) transformType = t;
			transformComponent = (Transform)Activator.CreateInstance(transformType, true);
			transformComponent.Attach(this);
			this.components.Add(transformComponent);
			Engine.Register(this);
			foreach (Type t in components)
				if (!typeof(Transform).IsAssignableFrom(t)) AddComponent(t);
		}

		public Transform transform { get { return transformComponent; } }
		public GameObject gameObject { get { return this; } }

		public string tag {
			get { return tagName; }
			// Any string is accepted as a tag in this stub and null becomes "Untagged", unlike
			// Unity, which throws when the tag is not defined in the project's tag list.
			set { tagName = value ?? "Untagged"; }
		}

		public bool CompareTag(string tag) { return tagName == tag; }

		public bool activeSelf { get { return activeSelfState; } }

		public bool activeInHierarchy { get { return !destroyed && !isAsset && ActiveInHierarchyIgnoringAsset; } }

		internal bool ActiveInHierarchyIgnoringAsset {
			get {
				for (Transform t = transformComponent; t != null; t = t.parent)
					if (!t.gameObject.activeSelfState) return false;
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (activeSelfState == value) return;
			bool was = activeInHierarchy;
			activeSelfState = value;
			Engine.ActivationChanged(this, was);
		}

		internal void SetActiveSilently(bool value) { activeSelfState = value; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			if (typeof(Transform).IsAssignableFrom(type)) {
				if (type == transformComponent.GetType()) return transformComponent;
				return transformComponent.ReplaceWith(type);
			}
			foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
				if (GetComponent(r.m_Type0) == null) AddComponent(r.m_Type0);
			Component c = (Component)Activator.CreateInstance(type, true);
			c.Attach(this);
			components.Add(c);
			Engine.ComponentAdded(c);
			return c;
		}

		public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

		public Component GetComponent(Type type)
		{
			foreach (Component c in components)
				if (!c.destroyed && type.IsInstanceOfType(c)) return c;
			return null;
		}

		public Component GetComponent(string type)
		{
			foreach (Component c in components)
				if (!c.destroyed && c.GetType().Name == type) return c;
			return null;
		}

		public T[] GetComponents<T>()
		{
			List<T> list = new List<T>();
			foreach (Component c in components)
				if (!c.destroyed && c is T) list.Add((T)(object)c);
			return list.ToArray();
		}

		public T GetComponentInChildren<T>() { return GetComponentInChildren<T>(false); }

		public T GetComponentInChildren<T>(bool includeInactive)
		{
			T[] all = GetComponentsInChildren<T>(includeInactive);
			return all.Length > 0 ? all[0] : default(T);
		}

		public T[] GetComponentsInChildren<T>() { return GetComponentsInChildren<T>(false); }

		public T[] GetComponentsInChildren<T>(bool includeInactive)
		{
			List<T> list = new List<T>();
			Collect(transformComponent, includeInactive, list);
			return list.ToArray();
		}

		static void Collect<T>(Transform t, bool includeInactive, List<T> list)
		{
			GameObject go = t.gameObject;
			if (!includeInactive && !go.ActiveInHierarchyIgnoringAsset) return;
			foreach (Component c in go.components)
				if (!c.destroyed && c is T) list.Add((T)(object)c);
			foreach (Transform child in t.children.ToArray()) Collect(child, includeInactive, list);
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = transformComponent; t != null; t = t.parent) {
				T c = t.gameObject.GetComponent<T>();
				if (c != null && !c.Equals(null)) return c;
			}
			return default(T);
		}

		public void SendMessage(string methodName) { SendMessage(methodName, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string methodName, SendMessageOptions options) { SendMessage(methodName, null, options); }

		public void SendMessage(string methodName, object value, SendMessageOptions options)
		{
			if (!activeInHierarchy) return;
			bool received = Messages.SendToObject(this, methodName, value);
			if (!received && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/")) {
				string[] parts = name.TrimStart('/').Split(new char[] { '/' }, 2);
				foreach (GameObject go in Engine.LiveObjects())
					if (go.transform.parent == null && go.name == parts[0] && go.activeInHierarchy) {
						Transform t = go.transform.Find(parts[1]);
						if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
					}
				return null;
			}
			foreach (GameObject go in Engine.LiveObjects())
				if (go.name == name && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject FindGameObjectWithTag(string tag)
		{
			// An undefined tag simply matches nothing here and gives null (or an empty array
			// below), unlike Unity, which throws for a tag that is not defined.
			foreach (GameObject go in Engine.LiveObjects())
				if (go.tagName == tag && go.activeInHierarchy) return go;
			return null;
		}

		public static GameObject[] FindGameObjectsWithTag(string tag)
		{
			List<GameObject> list = new List<GameObject>();
			foreach (GameObject go in Engine.LiveObjects())
				if (go.tagName == tag && go.activeInHierarchy) list.Add(go);
			return list.ToArray();
		}
	}
}
