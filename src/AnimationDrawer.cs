/*
 * Plays a list of sprites on the object's SpriteRenderer at framerate frames per second, stepping
 * backward for negative rates and wrapping when looping. The component stays disabled until Play,
 * and enabled doubles as the playing flag. Update advances one frame whenever the time in mUpdate
 * has passed, and UpdateSprite draws that frame and schedules the next. A non-looping run ends by
 * disabling itself, running AnimationEndCallback, firing EndEvent now or after additiveDelay, then
 * EndAction.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;


/// <summary>
/// Sprite-based animation system. Attach to the sprite you want to animate.
/// Simply set the framerate to someting above 0, and provide a list of sprites in the order you want them animated.
/// </summary>

[AddComponentMenu("Tool/AnimationDrawer")]
public class AnimationDrawer : MonoBehaviour
{
	public int framerate = 20;
	public bool ignoreTimeScale = true;
	public bool loop = true;
	//animation节点播放结束后、AnimationDrawer播放结束前执行改方法
	public float additiveDelay;
	public List<EventDelegate> AnimationEndCallback = new List<EventDelegate>();
	public List<EventDelegate> AnimationBeginCallback = new List<EventDelegate>();
	
	// 播放结束后执行的方法
	public event Action EndEvent
	{
		add
		{
			_endEvent += value;
		}
		remove
		{
			_endEvent -= value;
		}
	}
	
	private Action _endEvent;

	/// <summary>
	/// Called when a non-looping run ends, right away even when EndEvent is delayed.
	/// </summary>
	public Action EndAction;
	/// <summary>
	/// List of sprites to animate.
	/// </summary>
	
	public Sprite[] frames;

	SpriteRenderer mUnitySprite;

	public int mIndex = 0;
	/// <summary>
	/// Time at which the next frame is due, on the clock chosen by ignoreTimeScale.
	/// </summary>
	public float mUpdate = 0f;

	/// <summary>
	/// Is the animation still playing?
	/// </summary>

	public bool isPlaying { get { return enabled; } }

	/// <summary>
	/// Change the animation framerate.
	/// </summary>

	public int framesPerSecond { get { return framerate; } set { framerate = value; } }

	/// <summary>
	/// Immediately start playing the animation.
	/// </summary>
	/// <param name="_delayAfter">播放完之后回调的时间</param>
	public void Play(float _delayAfter)
	{
		this.additiveDelay = _delayAfter;
		Play();
	}
	public void Play()
	{
		if (frames != null && frames.Length > 0)
		{
			// Replaying a finished one-shot run would step past the end, so rewind: with 5 frames,
			// mIndex 4 and framerate 20, newIndex 5 resets mIndex to 0.
			if (!enabled && !loop)
			{
				int newIndex = (framerate <= 0) ? mIndex - 1 : mIndex + 1;

				if (newIndex < 0 || newIndex >= frames.Length)
				{
					mIndex = (framerate >= 0) ? 0 : frames.Length - 1;
				}
			}

			enabled = true;
			UpdateSprite();
		}
	}

	/// <summary>
	/// Pause the animation.
	/// </summary>

	public void Pause()
	{
		enabled = false;
	}

	/// <summary>
	/// Reset this animation drawer to its first frame.
	/// </summary>

	public void ResetToBeginning()
	{
		mIndex = (framerate >= 0) ? 0 : frames.Length - 1;
		UpdateSprite();
	}

	/// <summary>
	/// Stay disabled until the animation is played.
	/// </summary>

	void Awake() { enabled = false; }

	void Start()
	{
	}

	/// <summary>
	/// Advance the animation.
	/// </summary>

	void Update()
	{
		if (frames == null || frames.Length == 0)
		{
			enabled = false;
		}
		else if (framerate != 0 && enabled)
		{
			float time = !ignoreTimeScale ? Time.time : RealTime.time;

			// Only one frame advances per Update, so a framerate above the render rate plays
			// slower than set.
			if (mUpdate < time)
			{
				mUpdate = time;

				int newIndex = (framerate <= 0) ? mIndex - 1 : mIndex + 1;

				if (!loop && (newIndex < 0 || newIndex >= frames.Length))
				{
					enabled = false;
					EventDelegate.Execute(AnimationEndCallback);
					// The delayed call needs an active object to run its coroutine; otherwise, or
					// with no delay, EndEvent fires now.
					if (gameObject.activeSelf && additiveDelay >= Mathf.Epsilon)
					{
						StartCoroutine(WaitFor(additiveDelay));
					}
					else if (_endEvent != null)
					{
						_endEvent();
					}

					if (EndAction != null)
					{
						EndAction ();
					}
					return;
				}

				// Wraps the looping index: with 4 frames, 4 becomes 0 and -1 becomes 3.
				mIndex = NGUIMath.RepeatIndex(newIndex, frames.Length);
				UpdateSprite();
			}
		}
	}


	private IEnumerator WaitFor(float delay)
	{
		yield return new WaitForSeconds(delay);
		if (_endEvent != null)
		{
			_endEvent();
		}
	}


	void UpdateSprite()
	{
		if (mUnitySprite == null)
		{
			mUnitySprite = GetComponent<SpriteRenderer>();

			if (mUnitySprite == null)
			{
				enabled = false;
				return;
			}
		}

		float time = !ignoreTimeScale ? Time.time : RealTime.time;

		// Framerate 20 schedules the next frame 0.05 s later; -20 keeps the same gap while
		// stepping backward.
		if (framerate != 0) mUpdate = time + Mathf.Abs(1f / framerate);

		if (mUnitySprite != null)
		{
			mUnitySprite.sprite = frames[mIndex];

		}
	}
}
