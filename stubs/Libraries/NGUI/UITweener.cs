// Stand-in for NGUI's tweens (UITweener, TweenScale, TweenAlpha, TweenPosition): while enabled they move from `from` to `to` over `duration` (after `delay`) in simulated time, then disable themselves and run onFinished.
using System.Collections.Generic;
using UnityEngine;

public abstract class UITweener : MonoBehaviour
{
	public enum Style
	{
		Once,
		Loop,
		PingPong
	}

	public Style style = Style.Once;

	public float delay;

	public float duration = 1f;

	public bool ignoreTimeScale = true;

	public int tweenGroup;

	public List<EventDelegate> onFinished = new List<EventDelegate>();

	private float mFactor;

	private float mDirection = 1f;

	private float mDelayLeft = -1f;

	// Position of the tween: 0 = from, 1 = to.
	public float tweenFactor
	{
		get
		{
			return mFactor;
		}
		set
		{
			mFactor = Mathf.Clamp01(value);
		}
	}

	// Sets the value at the given position (0 = from, 1 = to).
	protected abstract void OnUpdate(float factor);

	protected void Update()
	{
		float delta = ignoreTimeScale ? RealTime.deltaTime : Time.deltaTime;
		if (mDelayLeft < 0f)
		{
			mDelayLeft = delay;
		}
		if (mDelayLeft > 0f)
		{
			mDelayLeft -= delta;
			if (mDelayLeft > 0f)
			{
				return;
			}
			delta = -mDelayLeft;
			mDelayLeft = 0f;
		}
		mFactor += (duration > 0f ? delta / duration : 1f) * mDirection;
		if (style == Style.Loop)
		{
			if (mFactor > 1f)
			{
				mFactor -= Mathf.Floor(mFactor);
			}
		}
		else if (style == Style.PingPong)
		{
			if (mFactor > 1f)
			{
				mFactor = 1f - (mFactor - 1f);
				mDirection = -mDirection;
			}
			else if (mFactor < 0f)
			{
				mFactor = -mFactor;
				mDirection = -mDirection;
			}
		}
		bool finished = style == Style.Once && (duration <= 0f || (mDirection > 0f ? mFactor >= 1f : mFactor <= 0f));
		mFactor = Mathf.Clamp01(mFactor);
		OnUpdate(mFactor);
		if (finished)
		{
			enabled = false;
			EventDelegate.Execute(onFinished);
		}
	}

	// Plays towards `to` (forward) or back towards `from`; the tween finishes in a later frame.
	public void Play(bool forward)
	{
		mDirection = forward ? 1f : -1f;
		mDelayLeft = -1f;
		enabled = true;
	}

	public void PlayForward()
	{
		Play(true);
	}

	public void PlayReverse()
	{
		Play(false);
	}

	public void ResetToBeginning()
	{
		mFactor = mDirection < 0f ? 1f : 0f;
		mDelayLeft = -1f;
		OnUpdate(mFactor);
	}

	// Gets or adds the tween on the object and starts it from the start: the caller sets from/to.
	public static T Begin<T>(GameObject go, float duration) where T : UITweener
	{
		T comp = go.GetComponent<T>();
		if (comp == null)
		{
			comp = go.AddComponent<T>();
		}
		comp.style = Style.Once;
		comp.duration = duration;
		comp.delay = 0f;
		comp.mFactor = 0f;
		comp.mDirection = 1f;
		comp.mDelayLeft = -1f;
		comp.onFinished.Clear();
		comp.enabled = true;
		return comp;
	}
}

// Tweens the local scale.
public class TweenScale : UITweener
{
	public Vector3 from = Vector3.one;

	public Vector3 to = Vector3.one;

	public Vector3 value
	{
		get
		{
			return transform.localScale;
		}
		set
		{
			transform.localScale = value;
		}
	}

	protected override void OnUpdate(float factor)
	{
		value = from + (to - from) * factor;
	}

	public static TweenScale Begin(GameObject go, float duration, Vector3 scale)
	{
		TweenScale comp = Begin<TweenScale>(go, duration);
		comp.from = comp.value;
		comp.to = scale;
		return comp;
	}
}

// Tweens the alpha of the object's NGUI widget, UI graphic or sprite renderer.
public class TweenAlpha : UITweener
{
	public float from = 1f;

	public float to = 1f;

	public float value
	{
		get
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
			{
				return widget.alpha;
			}
			UnityEngine.UI.Graphic graphic = GetComponent<UnityEngine.UI.Graphic>();
			if (graphic != null)
			{
				return graphic.color.a;
			}
			SpriteRenderer sprite = GetComponent<SpriteRenderer>();
			if (sprite != null)
			{
				return sprite.color.a;
			}
			return 1f;
		}
		set
		{
			UIWidget widget = GetComponent<UIWidget>();
			if (widget != null)
			{
				widget.alpha = value;
				return;
			}
			UnityEngine.UI.Graphic graphic = GetComponent<UnityEngine.UI.Graphic>();
			if (graphic != null)
			{
				Color gc = graphic.color;
				gc.a = value;
				graphic.color = gc;
				return;
			}
			SpriteRenderer sprite = GetComponent<SpriteRenderer>();
			if (sprite != null)
			{
				Color sc = sprite.color;
				sc.a = value;
				sprite.color = sc;
			}
		}
	}

	protected override void OnUpdate(float factor)
	{
		value = from + (to - from) * factor;
	}

	public static TweenAlpha Begin(GameObject go, float duration, float alpha)
	{
		TweenAlpha comp = Begin<TweenAlpha>(go, duration);
		comp.from = comp.value;
		comp.to = alpha;
		return comp;
	}
}

// Tweens the local position.
public class TweenPosition : UITweener
{
	public Vector3 from;

	public Vector3 to;

	public Vector3 value
	{
		get
		{
			return transform.localPosition;
		}
		set
		{
			transform.localPosition = value;
		}
	}

	protected override void OnUpdate(float factor)
	{
		value = from + (to - from) * factor;
	}
}
