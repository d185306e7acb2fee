// Stand-in for Unity's rendering side: renderers, materials, textures, sprites, particles, lights,
// cameras and immediate-mode GUI. Nothing is drawn; each holds its values, a camera answers where a
// point falls on its view, a renderer hears when it enters or leaves every camera's view, and
// GUI.Button reports the clicks the host queued for its label.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public class Shader : Object
	{
		public static Shader Find(string name) { Shader s = new Shader(); s.name = name; return s; }
	}

	public class Texture : Object
	{
		public int width = 1, height = 1;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		public byte[] EncodeToJPG() { return new byte[0]; }
	}

	public class Sprite : Object
	{
		public Texture2D texture;
		public Rect rect;

		public static Sprite Create(Texture2D texture, Rect rect, Vector2 pivot)
		{
			return new Sprite { texture = texture, rect = rect };
		}
	}

	public class Font : Object { }

	public class Material : Object
	{
		public Shader shader;
		public Texture mainTexture;

		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { shader = source.shader; mainTexture = source.mainTexture; name = source.name + " (Instance)"; }
	}

	public class Renderer : Component
	{
		static readonly List<Renderer> all = new List<Renderer>();
		public Material[] sharedMaterials = new Material[0];
		public Vector3 boundsSize = Vector3.one;
		bool visible;
		readonly HashSet<Material> own = new HashSet<Material>();

		internal override void Attach(GameObject go)
		{
			base.Attach(go);
			all.Add(this);
		}

		internal override void OnEngineDestroy() { all.Remove(this); }

		/// <summary>As in Unity, reading material or materials gives this renderer its own copies; sharedMaterials stay shared.</summary>
		public Material material {
			get { return sharedMaterials.Length > 0 ? Own(0) : null; }
			set {
				if (sharedMaterials.Length == 0) sharedMaterials = new Material[1];
				sharedMaterials[0] = value;
			}
		}

		public Material[] materials {
			get {
				for (int i = 0; i < sharedMaterials.Length; i++) Own(i);
				return (Material[])sharedMaterials.Clone();
			}
			set { sharedMaterials = value; }
		}

		Material Own(int i)
		{
			Material m = sharedMaterials[i];
			if (m != null && !own.Contains(m)) {
				m = sharedMaterials[i] = new Material(m);
				own.Add(m);
			}
			return m;
		}

		public Bounds bounds { get { return new Bounds(transform.position, Vector3.Scale(boundsSize, transform.lossyScale)); } }

		/// <summary>After each frame's LateUpdate: OnBecameVisible/OnBecameInvisible when a renderer enters or leaves every camera's view.</summary>
		internal static void UpdateVisibility()
		{
			Camera[] cameras = Camera.allCameras;
			foreach (Renderer r in all.ToArray()) {
				if (r.destroyed) continue;
				bool now = false;
				if (r.gameObject.activeInHierarchy)
					foreach (Camera cam in cameras)
						if (cam.Sees(r.bounds)) { now = true; break; }
				if (now == r.visible) continue;
				r.visible = now;
				if (r.gameObject.activeInHierarchy)
					Messages.SendToObject(r.gameObject, now ? "OnBecameVisible" : "OnBecameInvisible", null);
			}
		}
	}

	public class SkinnedMeshRenderer : Renderer { }

	public class ParticleSystem : Component
	{
		public bool playOnAwake = true;
	}

	public enum LightShadows { None = 0, Hard = 1, Soft = 2 }

	public class Light : Behaviour
	{
		public LightShadows shadows;
	}

	public class Camera : Behaviour
	{
		public float fieldOfView = 60f;
		public float nearClipPlane = 0.3f;
		public float farClipPlane = 1000f;
		public bool orthographic;
		public float orthographicSize = 5f;

		public float aspect { get { return (float)Screen.width / Screen.height; } }

		/// <summary>The first enabled camera tagged MainCamera on an active object.</summary>
		public static Camera main {
			get {
				foreach (GameObject go in GameObject.FindGameObjectsWithTag("MainCamera")) {
					Camera c = go.GetComponent<Camera>();
					if (c != null && c.enabled) return c;
				}
				return null;
			}
		}

		public static Camera[] allCameras {
			get {
				List<Camera> list = new List<Camera>();
				foreach (Object o in FindObjectsOfType(typeof(Camera)))
					if (((Camera)o).enabled) list.Add((Camera)o);
				return list.ToArray();
			}
		}

		public Vector3 WorldToViewportPoint(Vector3 position)
		{
			Vector3 local = Quaternion.Inverse(transform.rotation) * (position - transform.position);
			if (orthographic) {
				float h = orthographicSize;
				return new Vector3(0.5f + local.x / (2f * h * aspect), 0.5f + local.y / (2f * h), local.z);
			}
			float z = local.z;
			float tan = Mathf.Tan(fieldOfView * 0.5f * Mathf.Deg2Rad);
			float d = Math.Abs(z) < 1e-6f ? 1e-6f : z;
			return new Vector3(0.5f + local.x / (d * tan * aspect) * 0.5f, 0.5f + local.y / (d * tan) * 0.5f, z);
		}

		/// <summary>Whether any part of the bounds lies in front of the camera, inside its view and clip range.</summary>
		internal bool Sees(Bounds b)
		{
			Vector3 lo = b.min, hi = b.max;
			for (int i = 0; i < 9; i++) {
				Vector3 p = i == 8 ? b.center : new Vector3((i & 1) != 0 ? hi.x : lo.x, (i & 2) != 0 ? hi.y : lo.y, (i & 4) != 0 ? hi.z : lo.z);
				Vector3 v = WorldToViewportPoint(p);
				if (v.z >= nearClipPlane && v.z <= farClipPlane && v.x >= 0f && v.x <= 1f && v.y >= 0f && v.y <= 1f) return true;
			}
			return false;
		}
	}

	/// <summary>Immediate-mode GUI: Button answers true once for a click the host queued for that label.</summary>
	public static class GUI
	{
		static readonly List<string> queued = new List<string>();
		static readonly List<string> current = new List<string>();
		/// <summary>The labels drawn in the last frame's OnGUI.</summary>
		public static readonly List<string> drawn = new List<string>();

		public static void Click(string label) { queued.Add(label); }

		internal static void BeginFrame()
		{
			current.Clear();
			current.AddRange(queued);
			queued.Clear();
			drawn.Clear();
		}

		internal static void EndFrame() { current.Clear(); }

		internal static void Reset() { queued.Clear(); current.Clear(); drawn.Clear(); }

		public static bool Button(Rect position, string text)
		{
			drawn.Add(text);
			return current.Remove(text);
		}

		public static void Box(Rect position, string text) { drawn.Add(text); }
	}
}
