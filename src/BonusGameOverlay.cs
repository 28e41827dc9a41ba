/*
 * Shows the bonus-game notification for three seconds and then queues the bonus game itself.
 * StartEvent resets the coins won in the bonus game, plays sound and animation, and clears every
 * pending visual event, so anything queued behind this one is dropped. NextFrame waits out the
 * timer, stops the coin sound, waits one more frame, adds a StartBonusGameEvent to the emptied
 * queue and finishes.
 */
using System.Collections;
using Classes;
using UnityEngine;

/// <summary>
/// This event is used for bonus-games
/// </summary>
public class BonusGameOverlay : GameEvent
{
    #region Values
    private const float AnimationTime = 3;
    private float _animationTimer;
    #endregion
    
    #region Methods
    public BonusGameOverlay()
    {
    }

    /// <summary>
    /// Starts the event
    /// </summary>
    public override void StartEvent()
    {
        OnStart();
        AWSMobileController.BonusGamesCount++;
        _animationTimer = 0;
        UserData.CoinsWonInBonusGame = 0;
        SlotSoundManager.Instance.PlayBonusGame(2.4f);
        GameManager.CurrentBonusGameAnimation.GetComponent<BonusGameAnimation>().PlayNotification();
        // The null check lets the event run where no dark background canvas is set.
        if (GameManager.CurrentDarkBGCanvas != null)
            GameManager.CurrentDarkBGCanvas.SetActive(true);
        SlotBase.Instance.VisualEventsQueue.Events.Clear();                                                                                                                           
    }

    /// <summary>
    /// Gives OK to the next event to start
    /// </summary>
    /// <returns></returns>
    public override IEnumerable NextFrame()
    {
        while (_animationTimer < AnimationTime)
        {
            _animationTimer += Time.deltaTime;
            yield return null;
        }

        CommonSoundController.StopCoins();
        yield return null;
        SlotBase.Instance.VisualEventsQueue.AddEvent(new StartBonusGameEvent());
        OnFinish();
    }
    #endregion
}
