// Stand-in for iTween (the iTween tweening library): MoveTo and RotateTo add an iTween component to
// the object, which after its delay moves or rotates it each frame to the target (position/rotation
// or x/y/z, in local space with islocal) over time (or at speed), with the ease, and then sends the
// oncomplete message to oncompletetarget (the moving object by default) and removes itself.
// Argument names are case-insensitive, as in iTween; a new tween of the same kind replaces the old.
using System;
using System.Collections;
using UnityEngine;

public class iTween : MonoBehaviour
{
	/// <summary>iTween's default is easeOutExpo.</summary>
	public enum EaseType { easeOutExpo = 16, linear = 21 }

	string kind;
	Hashtable args;
	bool running;
	float waited, elapsed, time;
	bool isLocal;
	EaseType easeType;
	Vector3 from, to;

	public static Hashtable Hash(params object[] args)
	{
		Hashtable table = new Hashtable(args.Length / 2);
		if (args.Length % 2 != 0) {
			Debug.LogError("Tween Error: Hash requires an even number of arguments!");
			return null;
		}
		for (int i = 0; i < args.Length - 1; i += 2) table.Add(args[i], args[i + 1]);
		return table;
	}

	public static void MoveTo(GameObject target, Hashtable args) { Launch(target, args, "move"); }

	public static void RotateTo(GameObject target, Hashtable args) { Launch(target, args, "rotate"); }

	static void Launch(GameObject target, Hashtable args, string kind)
	{
		Hashtable clean = new Hashtable();
		foreach (DictionaryEntry e in args) {
			object value = e.Value;
			if (value is int) value = (float)(int)value;
			else if (value is double) value = (float)(double)value;
			clean[e.Key.ToString().ToLower()] = value;
		}
		foreach (iTween old in target.GetComponents<iTween>())
			if (old.kind == kind) {
				old.kind = null;
				Destroy(old);
			}
		iTween tween = target.AddComponent<iTween>();
		tween.kind = kind;
		tween.args = clean;
	}

	void Update()
	{
		if (kind == null) return;
		if (!running) {
			waited += Time.deltaTime;
			if (waited < Arg("delay", 0f)) return;
			Begin();
			running = true;
		}
		elapsed += Time.deltaTime;
		float percentage = time > 0f ? Mathf.Clamp01(elapsed / time) : 1f;
		Apply(Ease(percentage));
		if (percentage >= 1f) Complete();
	}

	float Arg(string key, float fallback) { return args.Contains(key) ? (float)args[key] : fallback; }

	/// <summary>Reads where the object starts and where it goes when the tween starts, after its delay.</summary>
	void Begin()
	{
		isLocal = args.Contains("islocal") && (bool)args["islocal"];
		easeType = args.Contains("easetype") ? (EaseType)args["easetype"] : EaseType.easeOutExpo;
		Transform t = transform;
		if (kind == "move") {
			from = isLocal ? t.localPosition : t.position;
			to = from;
			if (args.Contains("position")) to = args["position"] is Transform ? ((Transform)args["position"]).position : (Vector3)args["position"];
		} else {
			from = isLocal ? t.localEulerAngles : t.eulerAngles;
			to = from;
			if (args.Contains("rotation")) to = args["rotation"] is Transform ? ((Transform)args["rotation"]).eulerAngles : (Vector3)args["rotation"];
		}
		to = new Vector3(Arg("x", to.x), Arg("y", to.y), Arg("z", to.z));
		if (kind == "rotate") to = new Vector3(from.x + Mathf.DeltaAngle(from.x, to.x), from.y + Mathf.DeltaAngle(from.y, to.y), from.z + Mathf.DeltaAngle(from.z, to.z));
		time = args.Contains("speed") ? Vector3.Distance(from, to) / (float)args["speed"] : Arg("time", 1f);
	}

	float Ease(float percentage)
	{
		if (easeType == EaseType.linear) return percentage;
		return 1f - (float)Math.Pow(2, -10 * percentage);
	}

	void Apply(float fraction)
	{
		Vector3 value = Vector3.LerpUnclamped(from, to, fraction);
		Transform t = transform;
		if (kind == "move") {
			if (isLocal) t.localPosition = value;
			else t.position = value;
		} else {
			if (isLocal) t.localRotation = Quaternion.Euler(value);
			else t.rotation = Quaternion.Euler(value);
		}
	}

	void Complete()
	{
		Apply(1f);
		kind = null;
		if (args.Contains("oncomplete")) {
			GameObject receiver = args.Contains("oncompletetarget") ? (GameObject)args["oncompletetarget"] : gameObject;
			receiver.SendMessage((string)args["oncomplete"], SendMessageOptions.DontRequireReceiver);
		}
		Destroy(this);
	}
}
