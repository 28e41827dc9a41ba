/*
 * Plays the zombie infection. Every icon with id 13 animates with its sound, and the line
 * multiplier sprites named by the spin result are shown. Once icon animation stops, the 5×3
 * visible icons are swapped for the ids in changedRails before the event finishes.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class ZombieVirusEvent : GameEvent {
    protected readonly int LineNumber;
    protected readonly int WinLine;
    protected readonly SpinResult SpinResult;

    /// <summary>
    /// Indexed [reel, row]; only rows 0 to 2 of reels 0 to 4 are read, and the constructor's array
    /// replaces this default.
    /// </summary>
    private int[,] changedRails = new int[5, 5];

    public ZombieVirusEvent(int[,] _changedRails, SpinResult spinResult) {
        changedRails = _changedRails;
        SpinResult = spinResult;
    }

    public override void StartEvent() {
        OnStart();

        for (int i = 0; i < GraphicsDrawerBase.Instance.ReelDrawers.Length; i++) {
            for (int x = 0; x < GraphicsDrawerBase.Instance.ReelDrawers[i].IconDrawers.Length; ++x) {

                if (GraphicsDrawerBase.Instance.ReelDrawers[i].IconDrawers[x].IconId == 13) {
                    GraphicsDrawerBase.Instance.ReelDrawers[i].IconDrawers[x].Animate(0);
                }
            }
        }
	    
        if (UserData.SoundOn) {
            SlotSoundManager.Instance.PlayIcon(13, 1f);
        }
	    
        if (SpinResult.LineMultiplierValue != null && SpinResult.totalWinlines != 0) {
            for (int k = 0; k < SpinResult.totalWinlines; k++) {
                // Entries are 1-based indexes into LineMultiplier, with 0 meaning none. Example:
                // value 3 shows LineMultiplier[2] tinted full white.
                if (SpinResult.LineMultiplierValue[k] != 0 && GraphicsDrawerBase.Instance.LineMultiplier[SpinResult.LineMultiplierValue[k] - 1] != null) {
                    GraphicsDrawerBase.Instance.LineMultiplier[SpinResult.LineMultiplierValue[k] - 1].SetActive(true);
                    GraphicsDrawerBase.Instance.LineMultiplier[SpinResult.LineMultiplierValue[k] - 1].GetComponent<SpriteRenderer>().color = Color.white;
                }
            }
        }
	    
        UserData.Win = UserData.TotalWin;
    }

    public override IEnumerable NextFrame() {
        DateTime start = DateTime.Now;
        while (IsActive) {
            IsActive = GraphicsDrawerBase.Instance.IsIconsAnimating();
            yield return null;
        }
        for (int i = 0; i < 5; i++) {
            for (int j = 0; j < 3; j++) {

                // Runs only after the animation loop ends, so icons change after the infection
                // plays; row j + 1 is mapped through InvertIconNum to the drawer index.
                GraphicsDrawerBase.Instance.ReelDrawers[i].GetIconByNumber(GraphicsDrawerBase.Instance.InvertIconNum(j + 1)).SetIcon(changedRails[i, j]);
            }
        }

        OnFinish();
        yield return null;
    }
}
