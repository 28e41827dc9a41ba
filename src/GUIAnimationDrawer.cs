/*
 * Plays a list of sprites on the object's UI Image at framerate frames per second, stepping
 * backward for negative rates and wrapping when looping. Nothing disables it at start, so it runs
 * as soon as the component is enabled, and enabled doubles as the playing flag. Update advances
 * one frame whenever the time in mUpdate has passed, and UpdateSprite draws that frame and
 * schedules the next. A non-looping run ends by disabling itself, running AnimationEndCallback,
 * then the EndAction event.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Sprite-based animation system. Attach to the image you want to animate.
/// Simply set the framerate to someting above 0, and provide a list of sprites in the order you want them animated.
/// </summary>

[AddComponentMenu("Tool/GUIAnimationDrawer")]
public class GUIAnimationDrawer : MonoBehaviour
{
    public int framerate = 20;
    public bool ignoreTimeScale = true;
    public bool loop = true;

    //animation节点播放结束后、AnimationDrawer播放结束前执行改方法
    public List<EventDelegate> AnimationEndCallback = new List<EventDelegate>();
    public List<EventDelegate> AnimationBeginCallback = new List<EventDelegate>();

    //播放结束后执行的方法
    public event Action EndAction
    {
        add
        {
            _endAction += value;
        }
        remove
        {
            _endAction -= value;
        }
    }

    /// <summary>
    /// Handlers behind EndAction, called once when a non-looping run passes its last frame.
    /// </summary>
    private Action _endAction;

    /// <summary>
    /// List of sprites to animate.
    /// </summary>

    public Sprite[] frames;

    /// <summary>
    /// Looked up on the first UpdateSprite and cached; without an Image the component disables
    /// itself.
    /// </summary>
    Image mUnitySprite;

    public int mIndex = 0;
    /// <summary>
    /// Starts at 0, so unless Play has set it, the first Update advances straight away from frame
    /// 0.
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
    public void Play()
    {
        if (frames != null && frames.Length > 0)
        {
            if (!enabled && !loop)
            {
                // Rewinds a finished one-shot run before replay: with 3 frames and framerate -10,
                // mIndex 0 gives newIndex -1, so mIndex becomes 2.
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
        else if (framerate != 0)
        {
            float time = !ignoreTimeScale ? Time.time : RealTime.time;

            // At most one frame per Update, so rates above the render rate play slower than set.
            if (mUpdate < time)
            {
                mUpdate = time;

                int newIndex = (framerate <= 0) ? mIndex - 1 : mIndex + 1;

                // With loop off, leaving the range ends the run instead of wrapping, and mIndex
                // stays on the last frame shown.
                if (!loop && (newIndex < 0 || newIndex >= frames.Length))
                {
                    enabled = false;
                    EventDelegate.Execute(AnimationEndCallback);
                    if (_endAction != null)
                    {
                        _endAction();
                    }

                    return;
                }

                // Wraps the index: with 5 frames, 5 becomes 0 and -1 becomes 4.
                mIndex = NGUIMath.RepeatIndex(newIndex, frames.Length);
                UpdateSprite();
            }
        }
    }

    void UpdateSprite()
    {
        if (mUnitySprite == null)
        {
            mUnitySprite = GetComponent<Image>();

            if (mUnitySprite == null)
            {
                enabled = false;
                return;
            }
        }

        float time = !ignoreTimeScale ? Time.time : RealTime.time;

        // The next frame falls 1/|framerate| seconds later: 20 gives 0.05 s, and so does -20.
        if (framerate != 0) mUpdate = time + Mathf.Abs(1f / framerate);

        if (mUnitySprite != null)
        {
            mUnitySprite.sprite = frames[mIndex];
        }
    }
}
