// Stand-in for DOTween's DOTween class and its updater (DG.Tweening.DOTween, DG.Tweening.Core.DOTweenComponent):
// the tweens play on the engine's frame loop. A hidden "[DOTween]" object kept across scene loads
// advances every live tween each Update by Time.deltaTime, or Time.unscaledDeltaTime when
// SetUpdate(true) asked for independent update, then runs OnComplete and drops it. A tween whose
// target object was destroyed is killed silently.
using System;
using System.Collections.Generic;
using DG.Tweening.Core;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		static readonly List<Tween> tweens = new List<Tween>();
		static DOTweenComponent updater;

		public static Sequence Sequence()
		{
			Sequence s = new Sequence();
			Add(s);
			return s;
		}

		/// <summary>A virtual tween: the setter gets the value going from startValue to endValue.</summary>
		public static Tweener To(DOSetter<float> setter, float startValue, float endValue, float duration)
		{
			return Create<float>(null, () => startValue, v => setter(v), endValue, duration, (a, b, f) => a + (b - a) * f);
		}

		/// <summary>A tween of a value read with getter when it first plays and written with setter.</summary>
		internal static Tweener Create<T>(object target, Func<T> getter, Action<T> setter, T endValue, float duration, Func<T, T, float, T> lerp)
		{
			T start = default(T);
			Tweener t = new Tweener(target, duration, () => start = getter(), f => setter(lerp(start, endValue, f)));
			Add(t);
			return t;
		}

		static void Add(Tween t)
		{
			if (updater == null) {
				tweens.Clear();
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				updater = go.AddComponent<DOTweenComponent>();
			}
			tweens.Add(t);
		}

		/// <summary>Takes a tween out of the update list, as Append does when it nests one in a sequence.</summary>
		internal static void Remove(Tween t) { tweens.Remove(t); }

		/// <summary>Ends a tween: it is no longer active or updated.</summary>
		static void Drop(Tween t)
		{
			t.active = false;
			tweens.Remove(t);
		}

		internal static void Kill(Tween t, bool complete)
		{
			if (!t.active || t.isSequenced) return;
			Drop(t);
			if (complete) {
				if (t.loops >= 0) t.Goto(t.FullDuration);
				t.FireComplete();
			}
		}

		internal static int KillTarget(object target, bool complete)
		{
			int count = 0;
			foreach (Tween t in tweens.ToArray())
				if (t.active && t.HasTarget(target)) {
					Kill(t, complete);
					count++;
				}
			return count;
		}

		internal static void Update(float deltaTime, float unscaledDeltaTime)
		{
			foreach (Tween t in tweens.ToArray()) {
				if (!t.active) continue;
				if (t.TargetDestroyed()) {
					Drop(t);
					continue;
				}
				float dt = t.isIndependentUpdate ? unscaledDeltaTime : deltaTime;
				if (t.elapsedDelay < t.delay) {
					t.elapsedDelay += dt;
					if (t.elapsedDelay < t.delay) continue;
					dt = t.elapsedDelay - t.delay;
					t.elapsedDelay = t.delay;
				}
				t.elapsed += dt;
				bool complete;
				try { complete = t.Goto(t.elapsed); } catch (Exception e) {
					Debug.LogException(e);
					Drop(t);
					continue;
				}
				if (complete && t.active) {
					Drop(t);
					t.FireComplete();
				}
			}
		}

		internal static void Clear(DOTweenComponent from)
		{
			if (!ReferenceEquals(updater, from)) return;
			tweens.Clear();
			updater = null;
		}
	}
}

namespace DG.Tweening.Core
{
	class DOTweenComponent : MonoBehaviour
	{
		void Update() { DOTween.Update(Time.deltaTime, Time.unscaledDeltaTime); }

		void OnDestroy() { DOTween.Clear(this); }
	}
}
