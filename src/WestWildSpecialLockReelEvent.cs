/*
 * Event that lights the full-reel wild on a locked reel after a half-second delay and stays active
 * for the given time.
 */
using System.Collections;
using UnityEngine;

public class WestWildSpecialLockReelEvent : GameEvent
{
    private WestGraphicsDrawer _westGraphicsDrawer;
    private int _reelLockedNumber;
    private float _eventTime;
    private float _eventTimer;
    private bool _isStarted;

    public WestWildSpecialLockReelEvent(int reelLockedNumber, float eventTime)
    {
        _westGraphicsDrawer = (WestGraphicsDrawer)GraphicsDrawerBase.Instance;
        _reelLockedNumber = reelLockedNumber;
        _eventTime = eventTime;
    }

    public override void StartEvent()
    {
        IsActive = true;
        _eventTimer = 0;
        _isStarted = false;
    }

    public override IEnumerable NextFrame()
    {
        while (IsActive)
        {
            // IsActive is tested before the timer advances, so the loop runs one frame past
            // eventTime. Example: with eventTime 1 it lasts about 1 s, and WildFull turns on once,
            // in the first frame after 0.5 s.
            IsActive = _eventTimer < _eventTime;
            if (_eventTimer > 0.5f && !_isStarted)
            {
                _westGraphicsDrawer.WildFull[_reelLockedNumber].IsActive = true;
                _isStarted = true;
            }
            _eventTimer += Time.deltaTime;

            yield return null;
        }
    }
}
