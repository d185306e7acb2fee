// Stand-in for DOTween's extension methods (DG.Tweening: TweenSettingsExtensions, TweenExtensions,
// ShortcutExtensions, DOTweenModuleUI): the settings the game chains on a tween, Append, Kill, and
// the shortcuts that tween a real value (a Transform's localScale, a RectTransform's
// anchoredPosition, the alpha of an Image's or a Text's color). DOKill kills the tweens whose
// target is the object; a tween appended to a sequence is the sequence's, not found by it.
using UnityEngine;
using UnityEngine.UI;

namespace DG.Tweening
{
	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			if (t != null && !t.isSequenced) t.easeType = ease;
			return t;
		}

		/// <summary>-1 loops forever.</summary>
		public static T SetLoops<T>(this T t, int loops) where T : Tween
		{
			if (t != null && !t.isSequenced) t.loops = loops < -1 ? -1 : loops == 0 ? 1 : loops;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			if (t != null && !t.isSequenced) t.delay = delay;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			if (t != null) t.onComplete = action;
			return t;
		}

		/// <summary>The object DOKill finds the tween by.</summary>
		public static T SetTarget<T>(this T t, object target) where T : Tween
		{
			if (t != null) t.target = target;
			return t;
		}

		/// <summary>True: the tween ignores Time.timeScale.</summary>
		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			if (t != null && !t.isSequenced) t.isIndependentUpdate = isIndependentUpdate;
			return t;
		}

		/// <summary>Nests the tween at the end of the sequence; from then on the sequence plays it.</summary>
		public static Sequence Append(this Sequence s, Tween t)
		{
			if (s == null || !s.active || s.startupDone || t == null || !t.active || t.isSequenced || t == s) return s;
			DOTween.Remove(t);
			s.Add(t);
			return s;
		}
	}

	public static class TweenExtensions
	{
		/// <summary>Stops the tween; with complete it first jumps to its end and runs OnComplete.</summary>
		public static void Kill(this Tween t, bool complete = false)
		{
			if (t != null) DOTween.Kill(t, complete);
		}
	}

	public static class ShortcutExtensions
	{
		public static Tweener DOScale(this Transform target, Vector3 endValue, float duration)
		{
			return DOTween.Create(target, () => target.localScale, v => target.localScale = v, endValue, duration, Vector3.LerpUnclamped);
		}

		/// <summary>Kills the tweens on this target; returns how many.</summary>
		public static int DOKill(this Component target, bool complete = false)
		{
			return DOTween.KillTarget(target, complete);
		}
	}

	public static class DOTweenModuleUI
	{
		public static Tweener DOFade(this Image target, float endValue, float duration) { return Fade(target, endValue, duration); }

		public static Tweener DOFade(this Text target, float endValue, float duration) { return Fade(target, endValue, duration); }

		static Tweener Fade(Graphic target, float endValue, float duration)
		{
			return DOTween.Create(target, () => target.color.a, a => target.color = new Color(target.color.r, target.color.g, target.color.b, a),
				endValue, duration, (a, b, f) => a + (b - a) * f);
		}

		public static Tweener DOAnchorPos(this RectTransform target, Vector2 endValue, float duration)
		{
			return DOTween.Create(target, () => target.anchoredPosition, v => target.anchoredPosition = v, endValue, duration, (a, b, f) => a + (b - a) * f);
		}
	}
}
