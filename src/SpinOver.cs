/*
 * Wraps up a spin on the slot screen: StartEvent resets the total win, hides win particles, glows
 * the balance after a win, unlocks buttons, resets the spin sprite and schedules the spin effect
 * on a timer; NextFrame sets SpinOverFlag and finishes after one frame.
 */
using System.Collections;
using UnityEngine;

public class SpinOver : GameEvent {
    private readonly SpinResult _spinResult;

    public SpinOver(SpinResult spinResult) {
        _spinResult = spinResult;
    }

    public override void StartEvent() {
        OnStart();
        if (SlotGui.Instance != null) SlotGui.Instance.WinParticles.gameObject.SetActive(false);
        UserData.TotalWin = 0;

        if (_spinResult.UserStatus.lastWin > 0) {
            if (SlotGui.Instance != null) SlotGui.Instance.ActivateBalanceGlow();
        }
        if (SlotGui.Instance != null) SlotGui.Instance.UnlockButtons();
        // Background music fades only when neither auto-spin nor free spins remain.
        if (!UserData.IsAutoSpin && UserData.FreeSpins <= 0) {
            if (SlotSoundManager.Instance != null) SlotSoundManager.Instance.FadeBackgroundMusic(2);
        }
        if (SlotGui.Instance != null) SlotGui.Instance.ResetSpinSprite();
        var timer = Timer.CreateTimer("Timer");
        // Each SlotGui access is skipped when no instance exists.
        if (SlotGui.Instance != null) {
            timer.AddAction(SlotGui.Instance.ShowSpinEffect, 4);
            timer.StartTimer();
        }
    }

    public override IEnumerable NextFrame() {
        while (IsActive) {
            UserData.SpinOverFlag = true;
            IsActive = false;
            yield return null;
        }
        OnFinish();
    }

    /// <summary>
    /// Overridden empty, so interrupting neither raises Interrupt nor sets IsInterrupted.
    /// </summary>
    public override void InterruptEvent() {
    }
}
