using System;
using System.Collections.Generic;
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// Building blocks of the scenes: objects, UI pieces, the scene's buttons with the handler each
/// calls, and blank placeholders for what the scripts only need to exist.
/// </summary>
public static class SceneKit
{
	/// <summary>A control of the scene and a handler it calls: on click, or on press (down) and release (up).</summary>
	public class Handler
	{
		public string name;
		public Selectable control;
		public string group;
		public Action<string> call;

		/// <summary>Its control is on screen and can be pressed.</summary>
		public bool Live { get { return control != null && control.gameObject.activeInHierarchy && control.interactable; } }
	}

	public static readonly List<Handler> handlers = new List<Handler>();

	public static GameObject Obj(string name, Transform parent, params Type[] components)
	{
		GameObject go = new GameObject(name, components);
		if (parent != null) go.transform.SetParent(parent, false);
		return go;
	}

	public static GameObject Obj(string name, Transform parent, Vector3 position, params Type[] components)
	{
		GameObject go = Obj(name, parent, components);
		go.transform.position = position;
		return go;
	}

	/// <summary>The scene's main camera, which also hears.</summary>
	public static GameObject MainCamera(Vector3 position)
	{
		GameObject cam = Obj("Main Camera", null, position);
		cam.tag = "MainCamera";
		cam.AddComponent<Camera>();
		cam.AddComponent<AudioListener>();
		return cam;
	}

	/// <summary>The canvas with its event system.</summary>
	public static GameObject UICanvas()
	{
		GameObject canvas = Obj("Canvas", null, typeof(RectTransform));
		canvas.AddComponent<Canvas>();
		canvas.AddComponent<EventSystem>();
		return canvas;
	}

	public static GameObject Panel(string name, Transform parent, bool active = true)
	{
		GameObject go = Obj(name, parent, typeof(RectTransform));
		go.SetActive(active);
		return go;
	}

	public static Text Label(string name, Transform parent, string text = "")
	{
		Text t = Obj(name, parent, typeof(RectTransform)).AddComponent<Text>();
		t.text = text;
		return t;
	}

	/// <summary>A text inside its own holder, for the scripts that show or hide a text's parent.</summary>
	public static Text HeldLabel(string name, Transform parent, string text = "")
	{
		return Label(name, Panel(name + " Holder", parent).transform, text);
	}

	public static T Widget<T>(string name, Transform parent) where T : Component
	{
		return Obj(name, parent, typeof(RectTransform)).AddComponent<T>();
	}

	public static UIProgressBar Bar(string name, Transform parent)
	{
		GameObject go = Obj(name, parent, typeof(RectTransform));
		go.AddComponent<Image>();
		return go.AddComponent<UIProgressBar>();
	}

	public static KTSlider Meter(string name, Transform parent)
	{
		UIProgressBar bar = Bar(name, parent);
		return bar.gameObject.AddComponent<KTSlider>();
	}

	/// <summary>A button with no listener of the scene's own: the code adds it, and `press` clicks it by name.</summary>
	public static Button Key(string name, Transform parent)
	{
		Button b = Widget<Button>(name, parent);
		b.targetGraphic = b.gameObject.AddComponent<Image>();
		return b;
	}

	/// <summary>A button that calls target's method of that name, with the argument the press gives.</summary>
	public static Button Btn(string name, Transform parent, MonoBehaviour target, string method, string fixedArg = null)
	{
		Button b = Key(name, parent);
		On(b, target, method, fixedArg);
		return b;
	}

	/// <summary>A button held down: one handler when pressed, another when released.</summary>
	public static Button Hold(string name, Transform parent, MonoBehaviour target, string down, string up)
	{
		Button b = Key(name, parent);
		On(b, target, down, null, "down");
		On(b, target, up, null, "up");
		return b;
	}

	/// <summary>Adds a handler to a control: a click, or the press or release of a held button.</summary>
	public static void On(Selectable control, MonoBehaviour target, string method, string fixedArg = null, string group = "click")
	{
		MethodInfo m = target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic);
		if (m == null) throw new ArgumentException(target.GetType().Name + " has no " + method);
		handlers.Add(new Handler { name = method, control = control, group = group, call = arg => m.Invoke(target, Arguments(m, arg ?? fixedArg, control)) });
	}

	/// <summary>A further listener of the same click, as a scene button runs several.</summary>
	public static void Also(Selectable control, Action action, string group = "click")
	{
		handlers.Add(new Handler { name = string.Empty, control = control, group = group, call = arg => action() });
	}

	static object[] Arguments(MethodInfo m, string arg, Selectable control)
	{
		ParameterInfo[] ps = m.GetParameters();
		if (ps.Length == 0) return null;
		Type t = ps[0].ParameterType;
		object value;
		if (t == typeof(GameObject)) value = control.gameObject;
		else if (t == typeof(Image)) value = control.GetComponent<Image>();
		else if (t == typeof(bool)) value = arg != null && bool.Parse(arg);
		else if (t == typeof(int)) value = int.Parse(arg ?? "0", CultureInfo.InvariantCulture);
		else if (t == typeof(float)) value = float.Parse(arg ?? "0", CultureInfo.InvariantCulture);
		else value = arg ?? string.Empty;
		return new object[] { value };
	}

	/// <summary>
	/// Presses the active, interactable control that calls the handler of that name, or the button
	/// of that name that the scene gave listeners, running every listener of that click (or press or
	/// release) in order; else clicks an active button of that name whose listeners the code set.
	/// False when there is none.
	/// </summary>
	public static bool Press(string name, string arg)
	{
		handlers.RemoveAll(h => h.control == null);
		Handler found = handlers.Find(h => h.Live && (string.Equals(h.name, name, StringComparison.OrdinalIgnoreCase)
			|| (h.group == "click" && string.Equals(h.control.name, name, StringComparison.OrdinalIgnoreCase))));
		if (found != null) {
			foreach (Handler h in handlers.ToArray())
				if (h.control == found.control && h.group == found.group) {
					try {
						h.call(h == found ? arg : null);
					} catch (TargetInvocationException e) {
						Debug.LogException(e.InnerException);
					}
				}
			return true;
		}
		foreach (Button b in UnityEngine.Object.FindObjectsOfType<Button>())
			if (string.Equals(b.name, name, StringComparison.OrdinalIgnoreCase) && b.IsInteractable()) {
				b.OnPointerClick(null);
				return true;
			}
		return false;
	}

	public static Toggle Tgl(string name, Transform parent, ToggleGroup group, bool isOn = false)
	{
		Toggle t = Widget<Toggle>(name, parent);
		t.isOn = isOn;
		t.group = group;
		return t;
	}

	public static AudioClip Clip(string name, float length = 1f)
	{
		return AudioClip.Create(name, length);
	}

	public static Sprite Sprite(string name)
	{
		Sprite s = UnityEngine.Sprite.Create(new Texture2D(1, 1), new Rect(0, 0, 1, 1), Vector2.zero);
		s.name = name;
		return s;
	}

	public static Material Mat(string name)
	{
		Material m = new Material(Shader.Find("Standard"));
		m.name = name;
		return m;
	}

	public static T[] Many<T>(int count, Func<int, T> make)
	{
		T[] items = new T[count];
		for (int i = 0; i < count; i++) items[i] = make(i);
		return items;
	}

	public static BoxCollider Box(GameObject go, Vector3 center, Vector3 size, bool isTrigger = false)
	{
		BoxCollider c = go.AddComponent<BoxCollider>();
		c.center = center;
		c.size = size;
		c.isTrigger = isTrigger;
		return c;
	}

	public static SphereCollider Sphere(GameObject go, float radius, bool isTrigger = false)
	{
		SphereCollider c = go.AddComponent<SphereCollider>();
		c.radius = radius;
		c.isTrigger = isTrigger;
		return c;
	}

	/// <summary>
	/// Gives every public engine-side field still empty under root a blank placeholder: a clip, sprite,
	/// material or texture, or a child object holding the component, as art the scene would hold.
	/// </summary>
	public static void Fill(GameObject root)
	{
		foreach (Component c in root.GetComponentsInChildren<Component>(true)) {
			if (!(c is MonoBehaviour) || c.GetType().Assembly == typeof(SceneKit).Assembly) continue;
			foreach (FieldInfo f in Fields(c.GetType())) {
				if (f.GetValue(c) != null && !f.GetValue(c).Equals(null)) continue;
				object placeholder = Placeholder(f.FieldType, f.Name, c.transform);
				if (placeholder != null) f.SetValue(c, placeholder);
			}
		}
	}

	static IEnumerable<FieldInfo> Fields(Type type)
	{
		for (Type t = type; t != null && t != typeof(MonoBehaviour); t = t.BaseType)
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				if (!f.IsInitOnly && f.IsPublic && typeof(UnityEngine.Object).IsAssignableFrom(f.FieldType))
					yield return f;
	}

	static object Placeholder(Type type, string name, Transform owner)
	{
		if (type.Assembly != typeof(GameObject).Assembly) return null;
		if (type == typeof(AudioClip)) return Clip(name);
		if (type == typeof(Sprite)) return Sprite(name);
		if (type == typeof(Material)) return Mat(name);
		if (type == typeof(Texture) || type == typeof(Texture2D)) { Texture2D t = new Texture2D(1, 1); t.name = name; return t; }
		if (type == typeof(Font)) return new Font();
		if (type == typeof(GameObject)) return Panel(name, Panel(name + " Holder", owner).transform);
		if (typeof(Component).IsAssignableFrom(type) && !type.IsAbstract) {
			GameObject go = Panel(name, Panel(name + " Holder", owner).transform);
			if (type == typeof(Transform) || type == typeof(RectTransform)) return go.transform;
			if (type == typeof(Camera)) go.SetActive(false);
			if (type == typeof(Button) || type == typeof(Toggle) || type == typeof(Slider)) go.AddComponent<Image>();
			return go.AddComponent(type);
		}
		return null;
	}
}
