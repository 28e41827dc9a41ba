// Stand-in for DOTween's static entry class (DG.Tweening.DOTween) and its hidden updater: every live tween advances in simulated time each frame.
using System;
using System.Collections.Generic;
using UnityEngine;

namespace DG.Tweening
{
	public static class DOTween
	{
		private static readonly List<Tween> s_Tweens = new List<Tween>();

		private static DOTweenDriver s_Driver;

		public static Sequence Sequence()
		{
			return new Sequence();
		}

		public static Tweener ToAlpha(DOGetter<Color> getter, DOSetter<Color> setter, float endValue, float duration)
		{
			return new Tweener(null, duration, () =>
			{
				Color from = getter();
				return k =>
				{
					Color c = getter();
					c.a = from.a + (endValue - from.a) * k;
					setter(c);
				};
			});
		}

		internal static void Add(Tween t)
		{
			if (s_Driver == null)
			{
				s_Tweens.Clear();
				GameObject go = new GameObject("[DOTween]");
				UnityEngine.Object.DontDestroyOnLoad(go);
				s_Driver = go.AddComponent<DOTweenDriver>();
			}
			s_Tweens.Add(t);
		}

		/// <summary>
		/// Every tween advances here from Update only, either scaled or unscaled; DOTween's
		/// LateUpdate, FixedUpdate and manual update types do not exist in this stub.
		/// </summary>
		internal static void Step()
		{
			Tween[] current = s_Tweens.ToArray();
			foreach (Tween t in current)
			{
				if (t.isKilled || t.sequenceParent != null)
				{
					continue;
				}
				t.Advance(t.independentUpdate ? Time.unscaledDeltaTime : Time.deltaTime);
			}
			s_Tweens.RemoveAll(t => t.isKilled || t.sequenceParent != null);
		}

		internal static void DriverGone(DOTweenDriver driver)
		{
			if (s_Driver == driver)
			{
				s_Driver = null;
				s_Tweens.Clear();
			}
		}
	}

	// The hidden DontDestroyOnLoad component that advances all tweens once a frame.
	public class DOTweenDriver : MonoBehaviour
	{
		private void Update()
		{
			DOTween.Step();
		}

		private void OnDestroy()
		{
			DOTween.DriverGone(this);
		}
	}
}
