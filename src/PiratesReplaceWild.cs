/*
 * Turns one icon into a wild in two timed steps. First the real wild on screen (RealIconId 0)
 * animates with its sound. After GraphicsDrawerBase.TimeAnimated seconds, the icon at the replaced
 * rail and line becomes a wild with IconId 0 and a bullet sound. After a second equal wait, a
 * Finish handler is added that clears IsAnimated on both icons, and then the event finishes.
 */
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class PiratesReplaceWild : GameEvent
{
    private readonly PiratesGraphicsDrawer _graphicsDrawer;
    private PiratesIconDrawer _findedIconDrawer;
    private List<PiratesReelDrawer> _reels;
    private readonly SpinResult.PiratesWildReplaced _replaceWild;
    private float _timer;

    public PiratesReplaceWild(SpinResult.PiratesWildReplaced replaceWild)
    {
        _graphicsDrawer = (PiratesGraphicsDrawer)GraphicsDrawerBase.Instance;
        _replaceWild = replaceWild;
    }

    public override void StartEvent()
    {
        OnStart();

        // Rebuilt on each start by casting the drawer's reels; the cast throws if a reel is not a
        // PiratesReelDrawer.
        _reels = new List<PiratesReelDrawer>();
        foreach (var reelDrawerBase in _graphicsDrawer.ReelDrawers)
        {
            _reels.Add((PiratesReelDrawer) reelDrawerBase);
        }

        var wildIconDrawer = (PiratesIconDrawer) _reels[_replaceWild.WildRail].IconDrawers[_graphicsDrawer.InvertIconNum(_replaceWild.WildLine + 1)];
        _findedIconDrawer = wildIconDrawer.RealIconId == 0 ? wildIconDrawer : null;
        // With no real wild on screen there is no animation or sound, but the replacement still
        // happens.
        if (_findedIconDrawer != null)
        {
            _findedIconDrawer.Animate(0);
            _graphicsDrawer.AudioSource.gameObject.GetComponent<SlotSoundManager>().PlayIcon(0, 1f);
        }
    }

    public override IEnumerable NextFrame()
    {
        _timer = GraphicsDrawerBase.TimeAnimated;
        while (_timer > 0)
        {
            _timer -= Time.deltaTime;
            yield return null;
        }

        ReplaceIconOnWild();

        _timer = GraphicsDrawerBase.TimeAnimated;
        while (_timer > 0)
        {
            _timer -= Time.deltaTime;
            yield return null;
        }

        Finish +=
            () =>
                {
                    ((PiratesIconDrawer) _reels[_replaceWild.WildRail].IconDrawers[_graphicsDrawer.InvertIconNum(_replaceWild.WildLine + 1)])
                        .IsAnimated = false;
                    ((PiratesIconDrawer) _reels[_replaceWild.Rail].IconDrawers[_graphicsDrawer.InvertIconNum(_replaceWild.Line + 1)]).IsAnimated
                        = false;
                };

        OnFinish();
    }

    private void ReplaceIconOnWild()
    {
        // Line + 1 goes through InvertIconNum to get the IconDrawers index; the Finish handler
        // maps both positions the same way.
        var iconDrawer = (PiratesIconDrawer) _reels[_replaceWild.Rail].IconDrawers[_graphicsDrawer.InvertIconNum(_replaceWild.Line + 1)];
        iconDrawer.ChangeIconOnWild();
        iconDrawer.IconId = 0;

        _graphicsDrawer.AudioSource.PlayOneShot(_graphicsDrawer.Bullet);
    }
}
