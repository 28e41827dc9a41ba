using System.Collections;
using Classes;
using UnityEngine;

/// <summary>
/// This event shows the 5 In a Row animation
/// </summary>
public class FiveInARowOverlay : GameEvent
{
    #region Values
    private const float AnimationTime = 5.2f;
    private float _animationTimer;
    #endregion
    
    #region Methods
    public FiveInARowOverlay()
    {

    }

    /// <summary>
    /// Starts the event
    /// </summary>
    public override void StartEvent()
    {
        OnStart();
        SlotSoundManager.Instance.PlayFiveInARow(2.4f);
        GameManager.CurrentFiveInARowAnimation.GetComponent<FiveInARowAnimation>().PlayNotification();
        GameManager.CurrentDarkBGCanvas.SetActive(true);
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

        GameManager.CurrentFiveInARowAnimation.GetComponent<FiveInARowAnimation>().StopNotification();
        GameManager.CurrentDarkBGCanvas.SetActive(false);
        OnFinish();
    }
    
    #endregion
}
