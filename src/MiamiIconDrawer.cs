/*
 * Draws one reel cell and plays its icon animation for a set time. The sprite mask is sized so
 * that wild (0) and gungster (13) ids show three cells tall. For these ids, and for the -1 and -2
 * filler cells beside them, animation is handed to the reel's lock overlays or to the id 13 cells.
 */
using System;

public class MiamiIconDrawer : IconDrawerBase
{
    // Animations:
    public MiamiIconContainer Container;
    public SpriteMask SpriteMask;

    private float _animationTimer;
    private MiamiReelDrawer _miamiReelDrawer;

    public override void Awake()
    {
    }

    public override void Start()
    {
        _miamiReelDrawer = ReelDrawer as MiamiReelDrawer;
    }

    public override void Update()
    {
        // The animation stops once the timer reaches GraphicsDrawerBase.TimeAnimated. Animate
        // resets the timer to 0 each time it starts one.
        if (IsAnimating)
        {
            if (_animationTimer >= GraphicsDrawerBase.TimeAnimated)
                StopAnimate();
            else
                _animationTimer += UnityEngine.Time.deltaTime;
        }
    }

    public override void SetRandomIcon()
    {
        // With int arguments, Range excludes the upper bound, so ids run from 1 to 7.
        int id = UnityEngine.Random.Range(1, 8);
        SetIcon(id);
    }

    public override void SetIcon(int number)
    {
        try
        {
            gameObject.SetActive(true);
            if (number == 13 || number == 0)
            {
                SpriteMask.size = new UnityEngine.Vector2(3, 9);
            }
            else
            {
                SpriteMask.size = new UnityEngine.Vector2(3, 3);
            }

            IconId = number;
            Container.SetIcon(number);
        }
        catch (Exception e)
        {
            // Failures are logged together with the requested id and are not rethrown.
            DebugConsole.LogError("Exception : " + e.Message);
            DebugConsole.LogError(number);
        }
    }

    public override void SetColor(UnityEngine.Color color)
    {
    }

    public override void Animate(int framerate = 0)
    {
        if (IconId == -1 || IconId == -2 || IconId == 0 || IconId == 13)
        {
            var reel = ReelDrawer as MiamiReelDrawer;
            if (IconId == -1 || IconId == 0)
            {
                if (reel != null)
                {
                    reel.WildLock.Play();
                }
            }

            if (IconId == -2 || IconId == 13)
            {
                // A locked reel plays its gungster overlay. Otherwise every id 13 drawer on the
                // reel starts its own timed animation.
                if (reel != null && reel.IsReelLocked)
                {
                    reel.GungsterLock.Play();
                }
                else
                {
                    foreach (var r in ReelDrawer.IconDrawers)
                    {
                        if (r.IconId == 13)
                        {
                            r.IsAnimating = true;
                            var icon = r as MiamiIconDrawer;
                            if (icon != null)
                            {
                                icon._animationTimer = 0;
                                icon.Container.Play(icon.IconId, 1f);
                            }
                        }
                    }
                }
            }
        }
        else
        {
            _animationTimer = 0;
            Container.Play(IconId, 1f);
            IsAnimating = true;
        }
    }

    public override void ClearIcon()
    {
        Container.ClearIcon();
        // The container is cleared first, and the cell's deactivation is delayed 0.05 seconds
        // through a timer.
        Timer clearTimer = Timer.CreateTimer("Timer");
        clearTimer.AddAction(() =>
        {
            gameObject.SetActive(false);
        }, 0.05f);

        clearTimer.StartTimer();
    }

    public override void StopAnimate()
    {
        IsAnimating = false;
        Container.Stop();
    }
}
