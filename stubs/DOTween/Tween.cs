// Stand-in for DOTween's tween types (DG.Tweening: Tween, Tweener, Sequence, Ease,
// TweenCallback; DG.Tweening.Core.DOSetter): a tween is rendered at a time along its loops, with its
// ease; a Sequence renders the tweens appended to it on its own timeline. DOTween.cs runs them.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening.Core
{
	public delegate void DOSetter<in T>(T pNewValue);
}

namespace DG.Tweening
{
	public delegate void TweenCallback();

	/// <summary>Linear, and OutQuad, DOTween's default ease for tweens (sequences default to Linear).</summary>
	public enum Ease { Linear = 1, OutQuad = 6 }

	public abstract class Tween
	{
		internal object target;
		internal float duration;
		internal float delay;
		internal float elapsedDelay;
		internal float elapsed;
		internal int loops = 1;
		internal Ease easeType;
		internal bool isIndependentUpdate;
		internal TweenCallback onComplete;
		internal bool active = true;
		internal bool isSequenced;
		internal bool startupDone;

		/// <summary>All loops; one loop when they are infinite.</summary>
		internal float FullDuration { get { return loops < 0 ? duration : duration * loops; } }

		/// <summary>Renders the tween at the given seconds after its delay; true once its last loop is over.</summary>
		internal bool Goto(float time)
		{
			if (!startupDone) {
				startupDone = true;
				Startup();
			}
			bool complete = loops >= 0 && time >= duration * loops;
			int cycle;
			float position;
			if (complete) {
				cycle = Math.Max(loops - 1, 0);
				position = duration;
			} else if (duration <= 0f) {
				cycle = 0;
				position = 0f;
			} else {
				cycle = (int)(time / duration);
				position = time - cycle * duration;
			}
			Render(cycle, position);
			return complete;
		}

		internal abstract void Startup();
		internal abstract void Render(int cycle, float position);

		/// <summary>Whether an object the tween works on has been destroyed.</summary>
		internal virtual bool TargetDestroyed()
		{
			UnityEngine.Object o = target as UnityEngine.Object;
			return !ReferenceEquals(o, null) && o == null;
		}

		internal bool HasTarget(object t) { return target != null && ReferenceEquals(target, t); }

		internal void FireComplete()
		{
			if (onComplete == null) return;
			try { onComplete(); } catch (Exception e) { Debug.LogException(e); }
		}

		internal static float Evaluate(Ease ease, float t)
		{
			switch (ease) {
			case Ease.Linear: return t;
			default: return -t * (t - 2f);
			}
		}
	}

	public class Tweener : Tween
	{
		readonly Action capture;
		readonly Action<float> apply;

		/// <summary>capture reads the start value when the tween first plays; apply writes the value at an eased fraction.</summary>
		internal Tweener(object target, float duration, Action capture, Action<float> apply)
		{
			this.target = target;
			this.duration = Math.Max(duration, 0f);
			this.capture = capture;
			this.apply = apply;
			easeType = Ease.OutQuad;
		}

		internal override void Startup() { if (capture != null) capture(); }

		internal override void Render(int cycle, float position)
		{
			apply(duration > 0f ? Evaluate(easeType, position / duration) : 1f);
		}
	}

	public sealed class Sequence : Tween
	{
		class Item
		{
			public float at;
			public Tween tween;
			public bool done;
			public float End { get { return at + tween.FullDuration; } }
		}

		readonly List<Item> items = new List<Item>();
		int renderedCycle;
		float renderedPosition;

		internal Sequence() { easeType = Ease.Linear; }

		internal void Add(Tween t)
		{
			Item item = new Item { at = duration + t.delay, tween = t };
			t.isSequenced = true;
			t.delay = t.elapsedDelay = 0f;
			items.Add(item);
			duration = Math.Max(duration, item.End);
		}

		internal override void Startup() { }

		internal override void Render(int cycle, float position)
		{
			float p = duration > 0f ? Evaluate(easeType, position / duration) * duration : position;
			if (cycle != renderedCycle) {
				Advance(renderedPosition, duration);
				for (int i = items.Count - 1; i >= 0; i--) {
					if (!items[i].tween.startupDone) continue;
					items[i].tween.Goto(0f);
					items[i].done = false;
				}
				renderedPosition = 0f;
				renderedCycle = cycle;
			}
			Advance(renderedPosition, p);
			renderedPosition = p;
		}

		/// <summary>Renders the appended tweens whose span the move from one time to another crosses, in the order of the move.</summary>
		void Advance(float from, float to)
		{
			if (to >= from) {
				foreach (Item item in items) {
					if (to < item.at || (item.done && from > item.End)) continue;
					bool finished = item.tween.Goto(Math.Min(to - item.at, item.tween.FullDuration));
					if (finished && !item.done) {
						item.done = true;
						item.tween.FireComplete();
					}
				}
			} else {
				for (int i = items.Count - 1; i >= 0; i--) {
					Item item = items[i];
					if (!item.tween.startupDone || from < item.at || to > item.End) continue;
					item.tween.Goto(Mathf.Clamp(to - item.at, 0f, item.tween.FullDuration));
					if (to < item.End) item.done = false;
				}
			}
		}

		internal override bool TargetDestroyed()
		{
			foreach (Item item in items)
				if (item.tween.TargetDestroyed()) return true;
			return false;
		}
	}
}
