/*
 * Icon drawer that hands sprite work to an IconContainer and times its own animation. Animate
 * plays the container animation, the reel's full wild if it is active and, for a wild icon, the
 * matching fixed-reel overlay. Update counts elapsed time up to GraphicsDrawerBase.TimeAnimated
 * and then calls StopAnimate. ClearIcon empties the container and sets IconId to -1.
 */
using System;
using UnityEngine;

public class WestIconDrawer : IconDrawerBase
{
	public IconContainer Container;

    private float _animationTimer;

	/// <summary>
	/// This override and the one for Start are empty, so the base Awake and Start do not run for
	/// this drawer.
	/// </summary>
	public override void  Awake ()
	{
	}
	
    public override void Start()
    {
    }

	public override void Update ()
	{
		if (IsAnimating)
		{
            // Animate resets the timer to 0, and the icon stops once the timer reaches
            // TimeAnimated.
            if (_animationTimer >= GraphicsDrawerBase.TimeAnimated)
            {
                StopAnimate();
            }
            else {
                _animationTimer += Time.deltaTime;
            }
		}
	}

	public override void SetRandomIcon()
    {
	}

	public override void SetIcon(int number)
    {
		// Container exceptions are logged with the message and id, then swallowed.
		try
        {
			IconId = number;
			Container.SetIcon(number);
		}
		catch (Exception ex)
        {
			DebugConsole.LogError("Exception : " + ex.Message);
			DebugConsole.LogError(number);
		}
	}
	
	public override void SetColor(Color color)
	{
		//nothing here
	}
	
	public override void Animate(int framerate = 0)
	{
		// DontCreate skips all of the animation below, including the wild overlays.
		if(DontCreate)
			return;

		if(((WestGraphicsDrawer)GraphicsDrawerBase.Instance).WildFull[ReelDrawer.Number].IsActive)
        {
            ((WestGraphicsDrawer)GraphicsDrawerBase.Instance).WildFull[ReelDrawer.Number].GetComponent<Animator>().Play("BigWildPlay");
		}

        Debug.LogError("ANIMATING ICON:" + IconId + "  " + Number + "  " + ReelDrawer.Number);

		// For IconId 0 on reel r, the overlay at index Number - 1 of that reel's fixed array plays
		// SmallWildPlay. For example, reel 2 with Number 1 plays FixedReel3[0].
		if(IconId == 0)
        {
            if (ReelDrawer.Number == 0)
            {
                foreach (var fixedReel in ((WestGraphicsDrawer)GraphicsDrawerBase.Instance).FixedReel1)
                {
                    ((WestGraphicsDrawer)GraphicsDrawerBase.Instance).FixedReel1[Number - 1].GetComponent<Animator>().Play("SmallWildPlay"); 
                }
            }
            if (ReelDrawer.Number == 1)
            {
                foreach (var fixedReel in ((WestGraphicsDrawer)GraphicsDrawerBase.Instance).FixedReel2)
                {
                    ((WestGraphicsDrawer)GraphicsDrawerBase.Instance).FixedReel2[Number - 1].GetComponent<Animator>().Play("SmallWildPlay");
                }
            }
            if (ReelDrawer.Number == 2)
            {
                foreach (var fixedReel in ((WestGraphicsDrawer)GraphicsDrawerBase.Instance).FixedReel3)
                {
                    ((WestGraphicsDrawer)GraphicsDrawerBase.Instance).FixedReel3[Number - 1].GetComponent<Animator>().Play("SmallWildPlay");
                }
            }
            if (ReelDrawer.Number == 3)
            {
                foreach (var fixedReel in ((WestGraphicsDrawer)GraphicsDrawerBase.Instance).FixedReel4)
                {
                    ((WestGraphicsDrawer)GraphicsDrawerBase.Instance).FixedReel4[Number - 1].GetComponent<Animator>().Play("SmallWildPlay");
                }
            }
            if (ReelDrawer.Number == 4)
            {
                foreach (var fixedReel in ((WestGraphicsDrawer)GraphicsDrawerBase.Instance).FixedReel5)
                {
                    ((WestGraphicsDrawer)GraphicsDrawerBase.Instance).FixedReel5[Number - 1].GetComponent<Animator>().Play("SmallWildPlay");
                }
            }
        }
		
		_animationTimer = 0;
		// IsAnimating is set after the container starts playing, so Update begins the countdown
		// from a zeroed timer.
		Container.Play(IconId, 1f);

        IsAnimating = true;
    }

	public override void ClearIcon()
	{
		Container.ClearIcon();
		IconId = -1;
	}

    public override void StopAnimate()
    {
        IsAnimating = false;
		Container.Stop();
    }
}
