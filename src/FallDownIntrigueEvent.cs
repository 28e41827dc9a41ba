/*
 * Runs a reel spin with an intrigue build-up on the last two reels. StartEvent optionally lays a
 * given icon grid onto the reels and sets a 0.15 second stagger. NextFrame starts reels 0 to 2 one
 * after another with that delay, then shows intrigue on reels 3 and 4 and starts them with a
 * longer delay. It waits until no reel is rotating, hides the intrigue and finishes.
 */
using System.Collections;
using UnityEngine;

public class FallDownIntrigueEvent : GameEvent
{
    #region Values

    private readonly int[,] _railValues;
    private float _reelDelayStart;
    private float _reelDelayStartTimer;

    #endregion

    #region ==================== METHODS ====================

    public FallDownIntrigueEvent(int[,] railValues = null)
    {
        _railValues = railValues;
    }

    public override void StartEvent()
    {
        OnStart();       
        SlotSoundManager.Instance.PlayBackgroundMusic();
        // A null grid leaves the icons already on the reels unchanged.
        if (_railValues != null)
            GraphicsDrawerBase.Instance.SetAllIcons(_railValues);
        _reelDelayStart = 0.15f;
        _reelDelayStartTimer = 0;
    }

    public override IEnumerable NextFrame()
    {
        var reelsCounter = 0;

        while (reelsCounter < 3)
        {
            GraphicsDrawerBase.Instance.ReelDrawers[reelsCounter].StartRotate();
            while (_reelDelayStartTimer < _reelDelayStart)
            {
                _reelDelayStartTimer += Time.deltaTime;
                yield return null;
            }
            _reelDelayStartTimer = 0;
            reelsCounter++;
        }

        // Longer stagger for reels 3 and 4; e.g. an IntrigueTime of 2 gives a 2.5 second wait
        // after each of them starts. reelsCounter is already 3 here, so the next loop continues
        // from reel 3.
        _reelDelayStart = GraphicsDrawerBase.IntrigueTime + 0.5f;

        GraphicsDrawerBase.Instance.IntrigueShow(3);
        GraphicsDrawerBase.Instance.IntrigueShow(4);
        SlotSoundManager.Instance.PlayIntrigue();

        while (reelsCounter < 5)
        {
            GraphicsDrawerBase.Instance.ReelDrawers[reelsCounter].StartRotate();
            while (_reelDelayStartTimer < _reelDelayStart)
            {
                _reelDelayStartTimer += Time.deltaTime;
                yield return null;
            }
            _reelDelayStartTimer = 0;
            reelsCounter++;
        }

        while (GraphicsDrawerBase.Instance.IsReelsRotating())
            yield return null;

        GraphicsDrawerBase.Instance.IntrigueHide(3);
        GraphicsDrawerBase.Instance.IntrigueHide(4);
        SlotSoundManager.Instance.StopIntrigue();
        OnFinish();
    }

    #endregion
}
