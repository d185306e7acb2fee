// Stand-in for Unity's player loop: object registry, lifecycle messages in Unity's order, Invoke,
// coroutines, end-of-frame destruction and scene loading. The host drives it with Step/Run.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Transform> Roots = new List<Transform>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static readonly List<Component> engineUpdaters = new List<Component>();
		static readonly List<Component> pendingActivation = new List<Component>();
		static readonly List<Object> pendingDestroy = new List<Object>();
		static readonly List<KeyValuePair<float, Object>> delayedDestroy = new List<KeyValuePair<float, Object>>();
		static readonly List<Coroutine> coroutines = new List<Coroutine>();
		static readonly List<InvokeEntry> invokes = new List<InvokeEntry>();
		static readonly Dictionary<Component, LifeState> states = new Dictionary<Component, LifeState>();
		static int suspended;
		static float fixedAccumulator;
		internal static string pendingScene;

		/// <summary>Seconds of one frame when the host lets time pass.</summary>
		public static float frameTime = 1f / 30f;

		class LifeState { public bool awoken, started, enabledCalled; }

		class InvokeEntry
		{
			public MonoBehaviour owner;
			public string method;
			public float time;
			public float repeat;
		}

		static LifeState State(Component c)
		{
			LifeState s;
			if (!states.TryGetValue(c, out s)) { s = new LifeState(); states[c] = s; }
			return s;
		}

		internal static void Register(GameObject go)
		{
			objects.Add(go);
			Roots.Add(go.transform);
		}

		internal static void AddRoot(GameObject go) { if (!go.isAsset && !Roots.Contains(go.transform)) Roots.Add(go.transform); }
		internal static void RemoveRoot(GameObject go) { Roots.Remove(go.transform); }

		internal static IEnumerable<GameObject> LiveObjects()
		{
			foreach (GameObject go in objects.ToArray())
				if (!go.destroyed && !go.isAsset) yield return go;
		}

		/// <summary>Builds objects the way a scene or prefab is loaded: Awake and OnEnable run once the build is done.</summary>
		public static void Build(Action build)
		{
			SuspendLifecycle();
			try { build(); } finally { ResumeLifecycle(); }
		}

		/// <summary>Marks an object tree as a prefab asset: it stays out of the scene and never runs.</summary>
		public static void MakeAsset(GameObject go)
		{
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true)) {
				t.gameObject.isAsset = true;
				objects.Remove(t.gameObject);
			}
			if (go.transform.parent != null) go.transform.SetParent(null, true);
			Roots.Remove(go.transform);
		}

		internal static void SuspendLifecycle() { suspended++; }

		internal static void ResumeLifecycle()
		{
			if (--suspended > 0) return;
			Component[] pending = pendingActivation.ToArray();
			pendingActivation.Clear();
			foreach (Component c in pending) Activate(c);
		}

		internal static void ComponentAdded(Component c)
		{
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) behaviours.Add(mb);
			if (c.HasEngineUpdate) engineUpdaters.Add(c);
			if (suspended > 0) pendingActivation.Add(c);
			else Activate(c);
		}

		static void Activate(Component c)
		{
			if (c.destroyed || c.gameObject == null || !c.gameObject.activeInHierarchy) return;
			LifeState s = State(c);
			if (!s.awoken) {
				s.awoken = true;
				Messages.Call(c, "Awake");
			}
			Behaviour b = c as Behaviour;
			if (b != null && b.enabled && !s.enabledCalled && !c.destroyed && c.gameObject.activeInHierarchy) {
				s.enabledCalled = true;
				Messages.Call(c, "OnEnable");
			}
		}

		static void Deactivate(Component c)
		{
			LifeState s;
			if (!states.TryGetValue(c, out s)) return;
			if (s.enabledCalled) {
				s.enabledCalled = false;
				Messages.Call(c, "OnDisable");
			}
		}

		internal static void ActivationChanged(GameObject go, bool wasActive)
		{
			bool now = go.activeInHierarchy;
			if (now == wasActive) return;
			List<Component> subtree = new List<Component>();
			foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
				subtree.AddRange(t.gameObject.components);
			if (now) {
				if (suspended > 0) pendingActivation.AddRange(subtree);
				else foreach (Component c in subtree) Activate(c);
			} else {
				foreach (Component c in subtree) {
					if (c.gameObject.activeInHierarchy) continue;
					Deactivate(c);
					if (c is MonoBehaviour) StopCoroutines((MonoBehaviour)c, r => true);
				}
			}
		}

		internal static void EnabledChanged(Behaviour b)
		{
			if (b.destroyed || b.gameObject == null || !b.gameObject.activeInHierarchy) return;
			if (b.enabled) {
				if (suspended > 0) pendingActivation.Add(b);
				else Activate(b);
			} else Deactivate(b);
		}

		internal static bool IsAwake(Component c)
		{
			LifeState s;
			return states.TryGetValue(c, out s) && s.awoken;
		}

		// ---------- destruction ----------

		internal static void Destroy(Object obj, float t)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			if (t > 0f) delayedDestroy.Add(new KeyValuePair<float, Object>(Time.time + t, obj));
			else QueueDestroy(obj);
		}

		/// <summary>Queues an object for the end-of-frame destruction, once.</summary>
		static void QueueDestroy(Object obj)
		{
			if (!pendingDestroy.Contains(obj)) pendingDestroy.Add(obj);
		}

		internal static void DestroyNow(Object obj)
		{
			if (ReferenceEquals(obj, null) || obj.destroyed) return;
			GameObject go = obj as GameObject;
			if (go != null) {
				Transform[] tree = go.GetComponentsInChildren<Transform>(true);
				foreach (Transform t in tree)
					foreach (Component c in t.gameObject.components.ToArray()) Deactivate(c);
				foreach (Transform t in tree)
					foreach (Component c in t.gameObject.components.ToArray()) {
						if (IsAwake(c)) Messages.Call(c, "OnDestroy");
					}
				if (go.transform.parent != null) go.transform.parent.children.Remove(go.transform);
				foreach (Transform t in tree) {
					foreach (Component c in t.gameObject.components.ToArray()) Forget(c);
					t.gameObject.destroyed = true;
					objects.Remove(t.gameObject);
					Roots.Remove(t);
				}
				return;
			}
			Component comp = obj as Component;
			if (comp != null) {
				if (comp is Transform) {
					Debug.LogError("Destroying the transform component is not permitted.");
					return;
				}
				Deactivate(comp);
				if (IsAwake(comp)) Messages.Call(comp, "OnDestroy");
				comp.gameObject.components.Remove(comp);
				Forget(comp);
				return;
			}
			obj.destroyed = true;
		}

		static void Forget(Component c)
		{
			c.OnEngineDestroy();
			c.destroyed = true;
			states.Remove(c);
			MonoBehaviour mb = c as MonoBehaviour;
			if (mb != null) {
				behaviours.Remove(mb);
				StopCoroutines(mb, r => true);
				invokes.RemoveAll(i => i.owner == (object)mb);
			}
			engineUpdaters.Remove(c);
		}

		// ---------- Invoke ----------

		internal static void AddInvoke(MonoBehaviour owner, string method, float time, float repeat)
		{
			if (Messages.Find(owner.GetType(), method, 0) == null) {
				Debug.LogError("Trying to Invoke method: " + owner.GetType().Name + "." + method + " couldn't be called.");
				return;
			}
			invokes.Add(new InvokeEntry { owner = owner, method = method, time = Time.time + Math.Max(time, 0f), repeat = repeat });
		}

		internal static void CancelInvoke(MonoBehaviour owner, string method)
		{
			invokes.RemoveAll(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		internal static bool IsInvoking(MonoBehaviour owner, string method)
		{
			return invokes.Exists(i => i.owner == (object)owner && (method == null || i.method == method));
		}

		static void RunInvokes()
		{
			foreach (InvokeEntry e in invokes.ToArray()) {
				if (!invokes.Contains(e) || e.owner.destroyed || Time.time < e.time) continue;
				if (!e.owner.gameObject.activeInHierarchy) continue;
				if (e.repeat > 0f) e.time += e.repeat;
				else invokes.Remove(e);
				Messages.Call(e.owner, e.method);
			}
		}

		// ---------- coroutines ----------

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine, string methodName)
		{
			if (routine == null) return null;
			if (!owner.gameObject.activeInHierarchy) {
				Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!");
				return null;
			}
			Coroutine c = new Coroutine { owner = owner, routine = routine, methodName = methodName };
			c.stack.Push(routine);
			coroutines.Add(c);
			Advance(c);
			return c;
		}

		internal static void StopCoroutines(MonoBehaviour owner, Predicate<Coroutine> match)
		{
			foreach (Coroutine c in coroutines.ToArray())
				if (c.owner == (object)owner && match(c)) {
					c.done = true;
					coroutines.Remove(c);
				}
		}

		static void Advance(Coroutine c)
		{
			while (!c.done) {
				IEnumerator top = c.stack.Peek();
				bool more;
				try { more = top.MoveNext(); } catch (Exception e) {
					Debug.LogException(e);
					Finish(c);
					return;
				}
				if (c.done) return;
				if (!more) {
					c.stack.Pop();
					if (c.stack.Count == 0) { Finish(c); return; }
					continue;
				}
				object current = top.Current;
				if (current is IEnumerator) { c.stack.Push((IEnumerator)current); continue; }
				c.waitingFor = current;
				c.resumeFrame = Time.frameCount;
				WaitForSeconds ws = current as WaitForSeconds;
				if (ws != null) c.resumeTime = Time.time + ws.seconds;
				return;
			}
		}

		static void Finish(Coroutine c)
		{
			c.done = true;
			coroutines.Remove(c);
		}

		static bool Ready(Coroutine c)
		{
			object w = c.waitingFor;
			if (w is WaitForEndOfFrame || w is WaitForFixedUpdate) return false;
			if (w is WaitForSeconds) return Time.time >= c.resumeTime;
			if (w is Coroutine) return ((Coroutine)w).done;
			return Time.frameCount > c.resumeFrame;
		}

		static void RunCoroutines(Func<Coroutine, bool> ready)
		{
			foreach (Coroutine c in coroutines.ToArray()) {
				if (c.done || c.owner.destroyed || !c.owner.gameObject.activeInHierarchy) continue;
				if (ready(c)) Advance(c);
			}
		}

		// ---------- frame loop ----------

		/// <summary>Runs one frame of dt seconds of real time.</summary>
		public static void Step(float dt)
		{
			// What the host did between frames counts as done in the last one: its destroys land first.
			FlushDestroys();
			if (pendingScene != null) LoadPendingScene();
			Time.BeginFrame(dt);
			Input.BeginFrame();
			RunStarts();
			fixedAccumulator += Time.deltaTime;
			// Nothing here caps how many fixed steps one long frame runs, whereas Unity stops
			// catching up once Time.maximumDeltaTime is reached.
			while (Time.timeScale > 0f && fixedAccumulator >= Time.fixedDeltaTime) {
				fixedAccumulator -= Time.fixedDeltaTime;
				Time.inFixedStep = true;
				Time.fixedTime += Time.fixedDeltaTime;
				CallAll("FixedUpdate");
				Physics.Step(Time.fixedDeltaTime);
				Time.inFixedStep = false;
				RunCoroutines(c => c.waitingFor is WaitForFixedUpdate);
			}
			CallAll("Update");
			RunInvokes();
			RunCoroutines(Ready);
			foreach (Component c in engineUpdaters.ToArray())
				if (!c.destroyed && c.gameObject.activeInHierarchy) {
					try { c.EngineUpdate(Time.deltaTime, Time.unscaledDeltaTime); } catch (Exception e) { Debug.LogException(e); }
				}
			CallAll("LateUpdate");
			Renderer.UpdateVisibility();
			GUI.BeginFrame();
			// OnGUI runs once a frame here, whereas Unity calls it several times a frame, once for
			// each GUI event such as layout and repaint.
			CallAll("OnGUI");
			GUI.EndFrame();
			RunCoroutines(c => c.waitingFor is WaitForEndOfFrame);
			EndOfFrame();
		}

		/// <summary>Lets the given seconds of real time pass, frame by frame.</summary>
		public static void Run(float seconds)
		{
			int frames = Math.Max(1, (int)Math.Round(seconds / frameTime));
			for (int i = 0; i < frames; i++) Step(frameTime);
		}

		static void RunStarts()
		{
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (mb.destroyed || !mb.isActiveAndEnabled) continue;
				LifeState s = State(mb);
				if (!s.awoken || s.started) continue;
				s.started = true;
				object result = Messages.Call(mb, "Start");
				if (result is IEnumerator) StartCoroutine(mb, (IEnumerator)result, null);
			}
		}

		static void CallAll(string message)
		{
			foreach (MonoBehaviour mb in behaviours.ToArray()) {
				if (mb.destroyed || !mb.isActiveAndEnabled) continue;
				Messages.Receiver r = Messages.FindReceiver(mb.GetType(), message, 0);
				if (r == null) continue;
				LifeState s;
				if (!states.TryGetValue(mb, out s) || !s.started) continue;
				Messages.Invoke(mb, r, null);
			}
		}

		static void EndOfFrame()
		{
			for (int i = delayedDestroy.Count - 1; i >= 0; i--)
				if (delayedDestroy[i].Key <= Time.time) {
					QueueDestroy(delayedDestroy[i].Value);
					delayedDestroy.RemoveAt(i);
				}
			FlushDestroys();
			if (pendingScene != null) LoadPendingScene();
		}

		static void FlushDestroys()
		{
			while (pendingDestroy.Count > 0) {
				Object o = pendingDestroy[0];
				pendingDestroy.RemoveAt(0);
				DestroyNow(o);
			}
		}

		static void LoadPendingScene()
		{
			string name = pendingScene;
			pendingScene = null;
			foreach (GameObject go in LiveObjects())
				if (go.transform.parent == null && !go.dontDestroyOnLoad) DestroyNow(go);
			pendingDestroy.Clear();
			delayedDestroy.Clear();
			SceneManagement.SceneManager.Build(name);
		}

		/// <summary>Destroys every object, pending call and saved scene state; tests start from here.</summary>
		public static void Reset()
		{
			foreach (GameObject go in LiveObjects())
				if (go.transform.parent == null) DestroyNow(go);
			objects.Clear(); Roots.Clear(); behaviours.Clear(); engineUpdaters.Clear();
			pendingActivation.Clear(); pendingDestroy.Clear(); delayedDestroy.Clear();
			coroutines.Clear(); invokes.Clear(); states.Clear();
			suspended = 0; fixedAccumulator = 0f; pendingScene = null;
			Time.Reset();
			Input.Reset();
			GUI.Reset();
			Physics.Reset();
		}
	}

	/// <summary>Finds and calls the message methods Unity calls by name.</summary>
	static class Messages
	{
		/// <summary>A message method as found, with its parameter count read once, so a call needs no GetParameters.</summary>
		internal sealed class Receiver
		{
			internal readonly MethodInfo method;
			internal readonly int parameterCount;

			Receiver(MethodInfo method) { this.method = method; parameterCount = method.GetParameters().Length; }

			internal static Receiver Of(MethodInfo method) { return method != null ? new Receiver(method) : null; }
		}

		// By type, then by name: the methods taking no, one and two arguments.
		static readonly Dictionary<Type, Dictionary<string, Receiver[]>> cache = new Dictionary<Type, Dictionary<string, Receiver[]>>();

		/// <summary>Called every frame for every behaviour, so lookups are kept without building a key.</summary>
		internal static Receiver FindReceiver(Type type, string name, int argCount)
		{
			Dictionary<string, Receiver[]> byName;
			if (!cache.TryGetValue(type, out byName)) cache[type] = byName = new Dictionary<string, Receiver[]>();
			Receiver[] found;
			if (!byName.TryGetValue(name, out found)) byName[name] = found = new Receiver[] { Receiver.Of(Lookup(type, name, 0)), Receiver.Of(Lookup(type, name, 1)), Receiver.Of(Lookup(type, name, 2)) };
			return found[argCount];
		}

		internal static MethodInfo Find(Type type, string name, int argCount)
		{
			Receiver r = FindReceiver(type, name, argCount);
			return r != null ? r.method : null;
		}

		static MethodInfo Lookup(Type type, string name, int argCount)
		{
			MethodInfo found = null, fallback = null;
			for (Type t = type; t != null && found == null; t = t.BaseType) {
				foreach (MethodInfo m in t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)) {
					if (m.Name != name || m.IsGenericMethod) continue;
					int n = m.GetParameters().Length;
					if (n == argCount) { found = m; break; }
					if (n <= 1 && fallback == null) fallback = m;
				}
			}
			return found ?? fallback;
		}

		internal static object Call(Component c, string name) { return Call(c, name, null, false); }

		internal static object Call(Component c, string name, object arg, bool hasArg)
		{
			Receiver r = FindReceiver(c.GetType(), name, hasArg ? 1 : 0);
			if (r == null) return null;
			return Invoke(c, r, arg);
		}

		/// <summary>Calls a found message method, passing arg when it takes a parameter; what it throws is logged.</summary>
		internal static object Invoke(Component c, Receiver r, object arg)
		{
			try {
				return r.method.Invoke(c, r.parameterCount == 0 ? null : new object[] { arg });
			} catch (TargetInvocationException e) {
				Debug.LogException(e.InnerException ?? e);
			} catch (ArgumentException e) {
				Debug.LogException(e);
			}
			return null;
		}

		internal static bool SendToObject(GameObject go, string name, object arg)
		{
			bool received = false;
			foreach (Component c in go.components.ToArray()) {
				if (c.destroyed || !(c is MonoBehaviour)) continue;
				Receiver r = FindReceiver(c.GetType(), name, arg == null ? 0 : 1);
				if (r == null) continue;
				received = true;
				Invoke(c, r, arg);
			}
			return received;
		}
	}
}
