/*
 * Highlights one win line for a single falling step. The winning icons (the first
 * PiratesWinSquaresQnt reels, at the rows in PiratesSquarePositions) animate and glow, the rest of
 * the line glows statically, and the line's coin win is shown beside it while the icon sounds
 * play. NextFrame polls the drawer until icon animation stops or the event is interrupted, then
 * clears every glow and calls OnFinish.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PiratesHighlightWinline : HighlightWinLine
{
    /// <summary>
    /// Static, so one assignment affects every instance; it is read only when StartEvent runs.
    /// </summary>
    public static bool InterruptWinlineHighlight;

    private int _currentFalling;
    private PiratesGraphicsDrawer _piratesGraphicsDrawer;

    public PiratesHighlightWinline(int currentFalling, int lineNumber, SpinResult spinResult, int winLine, GameObject darkBg = null, bool needsBringToFront = false)
        : base(lineNumber, spinResult, winLine, darkBg, needsBringToFront)
    {
        _currentFalling = currentFalling;
        _piratesGraphicsDrawer = GraphicsDrawerBase.Instance as PiratesGraphicsDrawer;
    }

    public override void StartEvent()
    {
        OnStart();

        // In this mode no particles, label, glow, sound or win line are shown; NextFrame still
        // runs afterwards.
        if (InterruptWinlineHighlight)
        {
            for (var i = 0; i < SpinResult.PiratesWinSquaresQnt[_currentFalling][LineNumber]; i++)
            {
                _piratesGraphicsDrawer.SetIconAnimated(i, SpinResult.PiratesSquarePositions[_currentFalling][LineNumber, i]);
            }

            return;
        }

        SlotGui.Instance.WinParticles.gameObject.SetActive(true);

        if (DarkBG != null)
        {
            DarkBG.SetActive(true);
        }

        for (var i = 0; i < SpinResult.PiratesWinSquaresQnt[_currentFalling][LineNumber]; i++)
        {
            _piratesGraphicsDrawer.AnimateIcon(i, SpinResult.PiratesSquarePositions[_currentFalling][LineNumber, i]);
            _piratesGraphicsDrawer.IconAnimatedGlow(i, SpinResult.PiratesSquarePositions[_currentFalling][LineNumber, i]);
        }

        // Reels from the win count up to reel 4 are on the line but did not win, so they get a
        // static glow instead. Example: 3 winning squares animate reels 0 to 2 and statically glow
        // reels 3 and 4.
        for (var i = SpinResult.PiratesWinSquaresQnt[_currentFalling][LineNumber]; i < 5; i++)
        {
            _piratesGraphicsDrawer.IconStaticGlow(i, SpinResult.PiratesSquarePositions[_currentFalling][LineNumber, i]);
        }

        WinLabel.gameObject.SetActive(true);

        WinLabel.text = SpinResult.PiratesEachLineCoinsWon[_currentFalling][LineNumber].ToString();

        // The displayed win becomes the accumulated total, not this line's amount.
        UserData.Win = UserData.TotalWin;

        var labelYPosition = 0f;
        // The label height follows the line's row on the middle reel (index 2): row 1 gives y 3,
        // row 2 gives 0, row 3 gives -3, and any other row leaves 0.
        if (SpinResult.PiratesSquarePositions[_currentFalling][LineNumber, 2] == 3)
        {
            labelYPosition = -3;
        }

        if (SpinResult.PiratesSquarePositions[_currentFalling][LineNumber, 2] == 2)
        {
            labelYPosition = 0;
        }

        if (SpinResult.PiratesSquarePositions[_currentFalling][LineNumber, 2] == 1)
        {
            labelYPosition = 3;
        }

        var standartPosition = WinLabel.transform.localPosition;
        standartPosition.y = labelYPosition;
        WinLabel.transform.localPosition = standartPosition;

        // Icon id 0 sets hasWild, and any other id is kept in winIconId, with the last non-zero
        // one winning. Sounds play only when at least one square won and sound is on.
        var hasWild = false;
        var winIconId = -1;
        if (SpinResult.PiratesWinSquaresQnt[_currentFalling][LineNumber] > 0)
        {
            for (var i = 0; i < SpinResult.PiratesWinSquaresQnt[_currentFalling][LineNumber]; i++)
            {
                if (_piratesGraphicsDrawer.GetIconId(i, SpinResult.PiratesSquarePositions[_currentFalling][LineNumber, i]) == 0)
                {
                    hasWild = true;
                }
                else
                {
                    winIconId = _piratesGraphicsDrawer.GetIconId(i, SpinResult.PiratesSquarePositions[_currentFalling][LineNumber, i]);
                }
            }

            if (UserData.SoundOn)
            {
                foreach (var i in SpinResult.PiratesAudioNumbers[_currentFalling][LineNumber])
                {
                    SlotSoundManager.Instance.PlayIcon(i, 1f);
                }
            }
        }

        GraphicsDrawerBase.Instance.ShowWinLine(WinLine);
    }

    public override IEnumerable NextFrame()
    {
        // Loops while icons animate; in the frame they stop, the label and win line are hidden and
        // the loop exits.
        while (IsActive && !IsInterrupted)
        {
            IsActive = GraphicsDrawerBase.Instance.IsIconsAnimating();
            if (!IsActive)
            {
                WinLabel.gameObject.SetActive(false);
                GraphicsDrawerBase.Instance.HideWinLine(false);
            }
            yield return null;
        }

        // An interrupt leaves icons mid-animation, so every icon on every reel is stopped before
        // hiding.
        if (IsInterrupted)
        {
            foreach (var reel in GraphicsDrawerBase.Instance.ReelDrawers)
            {
                foreach (var icon in reel.IconDrawers)
                {
                    icon.StopAnimate();
                }
            }

            WinLabel.gameObject.SetActive(false);
            GraphicsDrawerBase.Instance.HideWinLine(false);
        }

        // Glow is cleared on all icons on both paths, not only on this line's icons.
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
