// Stand-in for DOTween's shortcut and settings extension methods (DG.Tweening.ShortcutExtensions, TweenSettingsExtensions): the DO* shortcuts the game calls and the chained settings.
using System;
using UnityEngine;

namespace DG.Tweening
{
	public static class ShortcutExtensions
	{
		/// <summary>
		/// The snapping argument is ignored in this stub, so positions stay fractional, unlike
		/// DOTween, which rounds the tweened values to whole numbers when snapping is true.
		/// </summary>
		public static Tweener DOMove(this Transform target, Vector3 endValue, float duration, bool snapping = false)
		{
			return new Tweener(target, duration, () =>
			{
				Vector3 from = target.position;
				return k => target.position = Vector3.LerpUnclamped(from, endValue, k);
			});
		}

		/// <summary>
		/// The snapping argument is ignored here as well.
		/// </summary>
		public static Tweener DOMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return new Tweener(target, duration, () =>
			{
				float from = target.position.y;
				return k =>
				{
					Vector3 p = target.position;
					p.y = from + (endValue - from) * k;
					target.position = p;
				};
			});
		}

		/// <summary>
		/// The snapping argument is ignored here as well.
		/// </summary>
		public static Tweener DOLocalMoveY(this Transform target, float endValue, float duration, bool snapping = false)
		{
			return new Tweener(target, duration, () =>
			{
				float from = target.localPosition.y;
				return k =>
				{
					Vector3 p = target.localPosition;
					p.y = from + (endValue - from) * k;
					target.localPosition = p;
				};
			});
		}

		// Fast mode turns each axis the short way round; FastBeyond360 goes straight to the given angles.
		public static Tweener DORotate(this Transform target, Vector3 endValue, float duration, RotateMode mode = RotateMode.Fast)
		{
			return new Tweener(target, duration, () =>
			{
				Vector3 from = target.eulerAngles;
				Vector3 to = endValue;
				if (mode == RotateMode.Fast)
				{
					to = new Vector3(from.x + Mathf.DeltaAngle(from.x, endValue.x), from.y + Mathf.DeltaAngle(from.y, endValue.y), from.z + Mathf.DeltaAngle(from.z, endValue.z));
				}
				return k => target.eulerAngles = Vector3.LerpUnclamped(from, to, k);
			});
		}

		public static Tweener DOColor(this SpriteRenderer target, Color endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				Color from = target.color;
				return k => target.color = Color.LerpUnclamped(from, endValue, k);
			});
		}

		public static Tweener DOFade(this SpriteRenderer target, float endValue, float duration)
		{
			return new Tweener(target, duration, () =>
			{
				float from = target.color.a;
				return k =>
				{
					Color c = target.color;
					c.a = from + (endValue - from) * k;
					target.color = c;
				};
			});
		}
	}

	public static class TweenSettingsExtensions
	{
		public static T SetEase<T>(this T t, Ease ease) where T : Tween
		{
			t.ease = ease;
			return t;
		}

		public static T SetDelay<T>(this T t, float delay) where T : Tween
		{
			t.delay = Math.Max(0f, delay);
			return t;
		}

		// loops == -1 repeats for ever (the tween never completes).
		public static T SetLoops<T>(this T t, int loops, LoopType loopType = LoopType.Restart) where T : Tween
		{
			t.loops = loops == 0 ? 1 : (loops < 0 ? -1 : loops);
			t.loopType = loopType;
			return t;
		}

		public static T SetAutoKill<T>(this T t, bool autoKillOnCompletion = true) where T : Tween
		{
			t.autoKill = autoKillOnCompletion;
			return t;
		}

		public static T SetUpdate<T>(this T t, bool isIndependentUpdate) where T : Tween
		{
			t.independentUpdate = isIndependentUpdate;
			return t;
		}

		public static T OnComplete<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onComplete = action;
			return t;
		}

		public static T OnKill<T>(this T t, TweenCallback action) where T : Tween
		{
			t.onKill = action;
			return t;
		}
	}
}
