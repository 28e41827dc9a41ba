/*
 * Highlights all win lines of one falling step at once. Each line's winning icons get an animated
 * glow and the remaining reels a static glow, one label shows SpinResult.LastWin, and the drawer
 * shows all WinLines together. A timer started in StartEvent calls FinishHighlight after
 * timeToShowLines seconds; NextFrame waits for that flag, then polls icon animation and clears
 * every glow before OnFinish.
 */
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

public class PiratesHighlightWinlines : HighlightAllWinLines
{
    public static bool InterruptWinlineHighlight;

    private int _currentFalling;
    private PiratesGraphicsDrawer _piratesGraphicsDrawer;
    private bool allDone = false;
    /// <summary>
    /// Seconds the lines stay up before NextFrame starts polling; 1.6 keeps the label visible for
    /// at least 1.6 s.
    /// </summary>
    private float timeToShowLines = 1.6f;

    public PiratesHighlightWinlines(int currentFalling, int lineNumber, SpinResult spinResult, int[] winLines,
        GameObject darkBg = null, bool needsBringToFront = false)
        : base(spinResult, winLines, darkBg, needsBringToFront)
    {
        _currentFalling = currentFalling;
        _piratesGraphicsDrawer = GraphicsDrawerBase.Instance as PiratesGraphicsDrawer;
    }

    public void FinishHighlight()
    {
        allDone = true;
    }

    public override void StartEvent()
    {
        OnStart();
        // This timer is the only thing that sets allDone, so NextFrame cannot finish until it
        // fires.
        Timer newTimer = Timer.CreateTimer("Timer");
        newTimer.AddAction(FinishHighlight, timeToShowLines);
        newTimer.StartTimer();

        SlotGui.Instance.WinParticles.gameObject.SetActive(true);

        if (DarkBG != null)
        {
            DarkBG.SetActive(true);
        }

        var winiconline = 0;
        // Line k of the spin result is read by position, so WinLines.Length must not exceed the
        // number of lines stored for this falling step.
        for (var k = 0; k < WinLines.Length; k++)
        {
            for (var i = 0; i < SpinResult.PiratesWinSquaresQnt[_currentFalling][k]; i++)
            {
                _piratesGraphicsDrawer.IconAnimatedGlow(i, SpinResult.PiratesSquarePositions[_currentFalling][k, i]);
            }

            for (var i = SpinResult.PiratesWinSquaresQnt[_currentFalling][k]; i < 5; i++)
            {
                _piratesGraphicsDrawer.IconStaticGlow(i, SpinResult.PiratesSquarePositions[_currentFalling][k, i]);
            }

            // After the loop this holds the last index, WinLines.Length - 1; with no win lines it
            // stays 0.
            winiconline = k;
        }

        WinLabel.gameObject.SetActive(true);

        WinLabel.text = SpinResult.LastWin.ToString(CultureInfo.InvariantCulture);

        UserData.Win = UserData.TotalWin;

        // The label height comes from the last line's middle-reel row: row 1 gives 235, row 2
        // gives -52, row 3 gives -380, and other rows leave 0.
        var labelYPosition = 0f;
        if (SpinResult.PiratesSquarePositions[_currentFalling][winiconline, 2] ==  3)
        {
            labelYPosition = -380;
        }

        if (SpinResult.PiratesSquarePositions[_currentFalling][winiconline, 2] == 2)
        {
            labelYPosition = -52;
        }

        if (SpinResult.PiratesSquarePositions[_currentFalling][winiconline, 2] == 1)
        {
            labelYPosition = 235;
        }

        var standartPosition = WinLabel.transform.localPosition;
        standartPosition.y = labelYPosition;
        WinLabel.transform.localPosition = standartPosition;

        GraphicsDrawerBase.Instance.ShowWinLineAll(WinLines);
    }

    public override IEnumerable NextFrame()
    {

        // Holds the event open for the timer's duration even if icons stop animating sooner.
        while (allDone == false)
        {
          yield return null;    
        }
        while (IsActive && !IsInterrupted)
        {
            IsActive = GraphicsDrawerBase.Instance.IsIconsAnimating();
            if (!IsActive)
            {
                WinLabel.gameObject.SetActive(false);
                // The normal end passes true to HideWinLine, while the interrupt path passes
                // false.
                GraphicsDrawerBase.Instance.HideWinLine(true);
            }
            yield return null;
        }

        if (IsInterrupted)
        {
            foreach (ReelDrawerBase drawerBase in GraphicsDrawerBase.Instance.ReelDrawers)
            {
                foreach (IconDrawerBase iconDrawerBase in drawerBase.IconDrawers)
                {
                    iconDrawerBase.StopAnimate();
                }
            }

            WinLabel.gameObject.SetActive(false);
            GraphicsDrawerBase.Instance.HideWinLine(false);
        }

        foreach (var reel in GraphicsDrawerBase.Instance.ReelDrawers)
        {
            foreach (var icon in reel.IconDrawers)
            {
                icon.GetComponent<WinGlow>().HideGlowAnimated();
                icon.GetComponent<WinGlow>().HideGlowStatic();
            }
        }

        OnFinish();
    }
}
