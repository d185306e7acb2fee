// Stand-in for Unity's Animator, legacy Animation and audio. Nothing is drawn or heard: an Animator
// keeps its parameters and a current clip, and when a clip the scene gave an event ends, it sends
// that event's message to its object, as an animation event does.
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum AnimatorControllerParameterType { Float = 1, Int = 3, Bool = 4, Trigger = 9 }

	public class AnimatorControllerParameter
	{
		public string name;
		public AnimatorControllerParameterType type;
	}

	public struct AnimatorStateInfo
	{
		public float length { get; internal set; }
		public float normalizedTime { get; internal set; }
		public bool loop { get; internal set; }
	}

	public class Avatar : Object { }

	/// <summary>A clip the scene gives a trigger or state: its length and the event raised when it ends.</summary>
	[Serializable]
	public class AnimatorClip
	{
		public string state;
		public float length = 1f;
		public string endEvent;
		public bool loop;
	}

	public class Animator : Behaviour
	{
		public float speed = 1f;
		public List<AnimatorClip> clips = new List<AnimatorClip>();
		[SerializeField] List<string> parameterNames = new List<string>();
		[SerializeField] List<AnimatorControllerParameterType> parameterTypes = new List<AnimatorControllerParameterType>();
		readonly Dictionary<string, float> values = new Dictionary<string, float>();
		readonly List<string> triggerLog = new List<string>();
		AnimatorClip current;
		float currentTime;

		/// <summary>Gives a trigger or state a clip; with an end event, the message is sent when it ends.</summary>
		public void AddClip(string state, float length, string endEvent = null, bool loop = false)
		{
			clips.RemoveAll(c => c.state == state);
			clips.Add(new AnimatorClip { state = state, length = length, endEvent = endEvent, loop = loop });
		}

		public void AddParameter(string name, AnimatorControllerParameterType type)
		{
			if (parameterNames.Contains(name)) return;
			parameterNames.Add(name);
			parameterTypes.Add(type);
		}

		public AnimatorControllerParameter[] parameters {
			get {
				AnimatorControllerParameter[] list = new AnimatorControllerParameter[parameterNames.Count];
				for (int i = 0; i < list.Length; i++) list[i] = new AnimatorControllerParameter { name = parameterNames[i], type = parameterTypes[i] };
				return list;
			}
		}

		/// <summary>The triggers set so far, oldest first; tests and the host read them.</summary>
		public IList<string> triggers { get { return triggerLog.AsReadOnly(); } }

		public void SetTrigger(string name)
		{
			triggerLog.Add(name);
			Play(name);
		}

		public void SetBool(string name, bool value) { values[name] = value ? 1f : 0f; }
		public bool GetBool(string name) { float v; return values.TryGetValue(name, out v) && v != 0f; }
		public void SetFloat(string name, float value) { values[name] = value; }
		public float GetFloat(string name) { float v; return values.TryGetValue(name, out v) ? v : 0f; }

		public void Play(string stateName) { Play(stateName, 0, 0f); }

		public void Play(string stateName, int layer, float normalizedTime)
		{
			AnimatorClip clip = clips.Find(c => c.state == stateName);
			// An unknown state name becomes a looping one-second clip in this stub, unlike Unity,
			// which logs that the state could not be found and keeps the current state.
			current = clip ?? new AnimatorClip { state = stateName, length = 1f, loop = true };
			currentTime = normalizedTime * current.length;
		}

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layerIndex)
		{
			AnimatorClip c = current ?? new AnimatorClip { state = "Idle", length = 1f, loop = true };
			return new AnimatorStateInfo { length = c.length, loop = c.loop, normalizedTime = c.length > 0f ? currentTime / c.length : 1f };
		}

		internal override bool HasEngineUpdate { get { return true; } }

		internal override void EngineUpdate(float deltaTime, float unscaledDeltaTime)
		{
			if (!enabled || current == null || current.loop) return;
			currentTime += deltaTime * speed;
			if (currentTime < current.length) return;
			AnimatorClip ended = current;
			current = null;
			currentTime = 0f;
			if (!string.IsNullOrEmpty(ended.endEvent)) gameObject.SendMessage(ended.endEvent, SendMessageOptions.DontRequireReceiver);
		}
	}

	public enum WrapMode { Once = 1, Loop = 2, PingPong = 4, Default = 0, ClampForever = 8 }

	public class AnimationState
	{
		public string name;
		public float length = 1f;
		public float time;
		public float speed = 1f;
		public WrapMode wrapMode = WrapMode.Once;
		public bool enabled;

		public float normalizedTime {
			get { return length > 0f ? time / length : 0f; }
			set { time = value * length; }
		}
	}

	public class Animation : Behaviour, IEnumerable
	{
		readonly Dictionary<string, AnimationState> states = new Dictionary<string, AnimationState>();

		public AnimationState this[string name] {
			get {
				AnimationState s;
				// Reading an unknown name creates and stores a new state here, unlike Unity, where
				// the indexer gives null for a clip the component does not have.
				if (!states.TryGetValue(name, out s)) { s = new AnimationState { name = name }; states[name] = s; }
				return s;
			}
		}

		public bool Play(string animation)
		{
			foreach (AnimationState s in states.Values) s.enabled = false;
			AnimationState st = this[animation];
			st.enabled = true;
			st.time = 0f;
			// This stub always reports success, unlike Unity, which returns false when the named
			// animation cannot be played.
			return true;
		}

		/// <summary>
		/// Empty in this stub, whereas Unity samples the animated values at the current state.
		/// </summary>
		public void Sample() { }
		public IEnumerator GetEnumerator() { return states.Values.GetEnumerator(); }

		internal override bool HasEngineUpdate { get { return true; } }

		internal override void EngineUpdate(float deltaTime, float unscaledDeltaTime)
		{
			foreach (AnimationState s in states.Values) {
				if (!s.enabled) continue;
				s.time += deltaTime * s.speed;
				if (s.time >= s.length && s.wrapMode != WrapMode.Loop) s.enabled = false;
			}
		}
	}

	public class AudioClip : Object
	{
		public float length = 1f;

		public static AudioClip Create(string name, float length)
		{
			AudioClip clip = new AudioClip { length = length };
			clip.name = name;
			return clip;
		}
	}

	public enum AudioRolloffMode { Logarithmic = 0, Linear = 1, Custom = 2 }

	public class AudioListener : Behaviour { }

	/// <summary>Plays nothing aloud: a played clip counts as playing for its length, unless it loops.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f;
		public float pitch = 1f;
		public bool loop;
		public bool mute;
		public bool playOnAwake = true;
		public float spatialBlend;
		public float maxDistance = 500f;
		public AudioRolloffMode rolloffMode;
		public float time;
		bool playing;

		public bool isPlaying { get { return playing; } }

		void Awake()
		{
			if (playOnAwake && clip != null) Play();
		}

		public void Play()
		{
			if (clip == null) return;
			playing = true;
			time = 0f;
		}

		/// <summary>
		/// Ignores the clip here and leaves isPlaying unchanged, whereas Unity plays the clip once.
		/// </summary>
		public void PlayOneShot(AudioClip oneShot) { }
		public void Stop() { playing = false; time = 0f; }

		internal override bool HasEngineUpdate { get { return true; } }

		internal override void EngineUpdate(float deltaTime, float unscaledDeltaTime)
		{
			if (!playing) return;
			time += deltaTime * pitch;
			if (clip != null && time >= clip.length) {
				if (loop) time = 0f;
				else { playing = false; time = 0f; }
			}
		}
	}
}
