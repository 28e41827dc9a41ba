using System.Collections;
using UnityEngine;

/// <summary>
/// This event is fired everytime number of free spins go to 0
/// Shows a message saying that number of wins on free spins
/// </summary>
public class FreeSpinsEndEvent : GameEvent
{
    #region Constructors

    public FreeSpinsEndEvent()
    {
    }

    #endregion

    #region Methods

    public override void StartEvent()
    {
        OnStart();
        if (UserData.FreeSpins == 0 && UserData.FreeSpinsStarted)
        {
            UserData.EarnedOnFreeSpins += UserData.TotalWin;
            PopupsManager.ShowFreeSpinsEndPopup(UserData.EarnedOnFreeSpins);
            SlotGui.Instance.ToggleFSMachineEffect(false);
            UserData.EarnedOnFreeSpins = 0;
            UserData.FreeSpinsStarted = false;
            SlotGui.Instance.RestoreFSBG();
            SlotGui.Instance.ResetSpinSprite();
            SlotGui.Instance.BGblack = false;
            SlotGui.Instance.GUI_FreeSpinsCountLabel.gameObject.SetActive(false);
        }
        else
        {
            // If there's still free spins, add won money to an accumulated wins value
            if (UserData.FreeSpins > 0)
                UserData.EarnedOnFreeSpins += UserData.TotalWin;

            IsActive = false;
        }
    }

    public override IEnumerable NextFrame()
    {
        // Waits until popup gets closed
        while (IsActive)
        {
            IsActive = PopupsManager.IsPopupShown;
            yield return null;
        }

        OnFinish();
    }

    #endregion
}
