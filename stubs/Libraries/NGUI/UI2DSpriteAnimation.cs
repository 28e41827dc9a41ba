// Stand-in for NGUI's UI2DSpriteAnimation (a locally changed version: Framerate with a capital F, public mIndex/mUpdate): while playing it shows `frames` one after another at Framerate frames per second of simulated time.
using UnityEngine;

public class UI2DSpriteAnimation : MonoBehaviour
{
	// Frames per second; 0 holds the current frame, a negative rate plays backwards.
	public int Framerate = 20;

	public bool ignoreTimeScale = true;

	public bool loop = true;

	public Sprite[] frames = new Sprite[0];

	// Time at which the next frame is due.
	public float mUpdate;

	// Index of the frame shown.
	public int mIndex;

	private bool mActive = true;

	public bool isPlaying
	{
		get
		{
			return mActive;
		}
	}

	public void Play()
	{
		mActive = true;
		UpdateSprite();
	}

	public void Pause()
	{
		mActive = false;
	}

	public void ResetToBeginning()
	{
		mActive = true;
		mIndex = 0;
		UpdateSprite();
	}

	private void Start()
	{
		Play();
	}

	private void Update()
	{
		if (!mActive || frames == null || frames.Length < 2 || Framerate == 0)
		{
			return;
		}
		float time = ignoreTimeScale ? RealTime.time : Time.time;
		if (mUpdate >= time)
		{
			return;
		}
		mUpdate = time + Mathf.Abs(1f / Framerate);
		int next = Framerate > 0 ? mIndex + 1 : mIndex - 1;
		if (!loop && (next < 0 || next >= frames.Length))
		{
			mActive = false;
			return;
		}
		mIndex = NGUIMath.RepeatIndex(next, frames.Length);
		UpdateSprite();
	}

	// Puts the current frame on the object's UI2DSprite or SpriteRenderer.
	private void UpdateSprite()
	{
		if (frames == null || frames.Length == 0)
		{
			return;
		}
		mIndex = NGUIMath.RepeatIndex(mIndex, frames.Length);
		UI2DSprite widget = GetComponent<UI2DSprite>();
		if (widget != null)
		{
			widget.sprite2D = frames[mIndex];
			return;
		}
		SpriteRenderer sprite = GetComponent<SpriteRenderer>();
		if (sprite != null)
		{
			sprite.sprite = frames[mIndex];
		}
	}
}
