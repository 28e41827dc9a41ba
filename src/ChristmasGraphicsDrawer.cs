/*
 * Extends the base graphics drawer with the state for the door bonus: the door count, the
 * opened-door sprites, the tapped door's prize, the other doors' prizes and their colours, and the
 * list of door icons. ChristmasSlot fills this state during a spin, and ChristmasIconDrawer reads
 * it while the doors open. Showing a win line shows that line's sprite and only its label. Hiding
 * restores every label and destroys any objects tagged as win-line instances.
 */
using System;
using System.Linq.Expressions;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Represents a drawer for all chistmas game
/// </summary>
public class ChristmasGraphicsDrawer : GraphicsDrawerBase
{
    public int DoorsCounter;
    public Sprite[] OpenDoors;

    public int BonusWinValue;
    public int[] BonusWinArray;
    public Color WinColor;
    public Color PossibleWinColor;

    public bool IsDoorsAnimationPlaying = true;

    public List<ChristmasIconDrawer> Doors = new List<ChristmasIconDrawer>();

    public override void LoadResources(string slotName)
    {
        base.LoadResources(slotName);
        for (int i = 0; i < MaxLines; i++)
        {
        }
    }

    public override void ShowWinLine(int lineNumber)
    {
        WinLine.sprite = WinLines[lineNumber];
        WinLine.gameObject.SetActive(true);

        // All labels are switched off first, so the chosen line's label ends up as the only one
        // visible.
        for (int i = 0; i < MaxLines; i++)
        {
            WinLinesLabels[i].SetActive(false);
        }
        WinLinesLabels[lineNumber].SetActive(true);
        WinLinesLabels[lineNumber].GetComponent<UnityEngine.UI.Text>().color = Color.white;
    }

    public override void HideWinLine(bool ClearByTag = false)
    {
        WinLine.gameObject.SetActive(false);

        if (WinLinesLabels.Length > 0)
        {
            for (int i = 0; i < MaxLines; i++)
            {

                if (WinLinesLabels[i] != null)
                {
                    WinLinesLabels[i].SetActive(true);
                    WinLinesLabels[i].GetComponent<UnityEngine.UI.Text>().color = new Color(1, 1, 1, 1);
                }
            }
        }
        // The tag search covers the whole scene, so every object tagged WinLineInstance is
        // removed, whatever created it.
        var go = GameObject.FindGameObjectsWithTag("WinLineInstance");
        foreach (var v in go)
        {
            UnityEngine.Object.Destroy(v);
        }

    }
}
