/*
 * Highlights one winning line of a spin. StartEvent shows particles, the optional double button
 * and dark background, and animates and glows the line's winning icons. It lights the line's
 * multiplier, gives the rest of the line a static glow, shows the line's coin amount, plays the
 * icons' sounds and draws the line. NextFrame polls each frame until icon animation ends or the
 * event is interrupted. It then hides the label and line, resets multiplier colours, clears glows
 * and finishes.
 */
using System.Collections;
using System.Globalization;
using TMPro;
using UnityEngine;

public class HighlightWinLine : GameEvent
{
    /// <summary>
    /// Index into the per-line SpinResult arrays; WinLine is the separate value passed to
    /// ShowWinLine.
    /// </summary>
    protected readonly int LineNumber;
    protected readonly int WinLine;
    protected readonly SpinResult SpinResult;
    protected readonly TextMeshPro WinLabel;
    protected readonly GameObject DarkBG;
    protected readonly bool NeedsBringToFront;

    /// <summary>
    /// Reads the label from GraphicsDrawerBase.Instance, so a drawer must exist when the event is
    /// created.
    /// </summary>
    public HighlightWinLine(int lineNumber, SpinResult spinResult, int winLine, GameObject darkBg = null,
        bool needsBringToFront = false)
    {
        LineNumber = lineNumber;
        SpinResult = spinResult;
        WinLabel = GraphicsDrawerBase.Instance.WinLabelCurrentLine.GetComponent<TextMeshPro>();
        WinLine = winLine;
        DarkBG = darkBg;
        NeedsBringToFront = needsBringToFront;
    }

    public override void StartEvent()
    {
        OnStart();
        SlotGui.Instance.WinParticles.gameObject.SetActive(true);

        if (UserData.FreeSpins == 0 && UserData.RiskGameAvailable && !SpinResult.UserStatus.bonusGameAvailable)
        {
            SlotGui.Instance.GUI_DoubleButton.gameObject.SetActive(true);
            CommonSoundController.PlayDoubleButton();
        }
        
        if (DarkBG != null)
            DarkBG.SetActive(true);

        // With invertStatus set, the j-th winning icon sits on reel 4 - j; e.g. three winners
        // cover reels 4, 3 and 2.
        for (var j = 0; j < SpinResult.winSquaresQnt[LineNumber]; j++)
        {
            if (NeedsBringToFront)
            {
                var reelIndex = SpinResult.invertStatus[LineNumber] ? 5 - j - 1 : j;
                foreach (var s in GraphicsDrawerBase.Instance.ReelDrawers[reelIndex].IconDrawers)
                {
                    // Only the icon whose Number matches InvertIconNum of this line's row is moved
                    // to local z 70.
                    if (s.Number == GraphicsDrawerBase.Instance.InvertIconNum(SpinResult.squarePositions[LineNumber, reelIndex]))
                        s.transform.localPosition = new Vector3(s.transform.localPosition.x,
                            s.transform.localPosition.y, 70);
                }
            }

            if (SpinResult.invertStatus[LineNumber])
            {
                // Each winning icon both plays its animation and gets the animated glow; NextFrame
                // later waits on that animation.
                GraphicsDrawerBase.Instance.AnimateIcon(5 - j - 1, SpinResult.squarePositions[LineNumber, 5 - j - 1]);
                GraphicsDrawerBase.Instance.IconAnimatedGlow(5 - j - 1, SpinResult.squarePositions[LineNumber, 5 - j - 1]);
            }
            else
            {
                GraphicsDrawerBase.Instance.AnimateIcon(j, SpinResult.squarePositions[LineNumber, j]);
                GraphicsDrawerBase.Instance.IconAnimatedGlow(j, SpinResult.squarePositions[LineNumber, j]);
            }
        }

        // Lights this line's multiplier before the static glows and the label are set.
        CheckMultipliers();

        // Reels after the winning run keep a static glow; a 4-icon win leaves only reel 4 static,
        // or reel 0 when inverted.
        for (var k = SpinResult.winSquaresQnt[LineNumber]; k < 5; k++)
            if (SpinResult.invertStatus[LineNumber])
                GraphicsDrawerBase.Instance.IconStaticGlow(5 - k - 1,
                    SpinResult.squarePositions[LineNumber, 5 - k - 1]);
            else
                GraphicsDrawerBase.Instance.IconStaticGlow(k, SpinResult.squarePositions[LineNumber, k]);

        WinLabel.gameObject.SetActive(true);
        // The label first shows the line's coin win as invariant-culture text.
        WinLabel.text = SpinResult.eachLineCoinsWon[LineNumber].ToString(CultureInfo.InvariantCulture);

        // For these level names a multiplier above 1 replaces the label with the product; e.g. 50
        // coins with multiplier 3 shows 150.
        if (UserData.LevelName == "valentine" || UserData.LevelName == "patrick")
        {
            DebugConsole.LogWarning("Length = " + SpinResult.valentineMultipliers);
            DebugConsole.LogWarning("LineNumber = " + LineNumber);
            if (SpinResult.valentineMultipliers[LineNumber] > 1)
                WinLabel.text = (SpinResult.eachLineCoinsWon[LineNumber]*SpinResult.valentineMultipliers[LineNumber]).ToString();
        }

        UserData.Win = UserData.TotalWin;

        // The line's row on the middle reel sets the label height: row 3 gives -3, 2 gives 0, 1
        // gives 3, and any other value keeps 0.
        var labelY = 0f;
        if (SpinResult.squarePositions[LineNumber, 2] == 3) labelY = -3f;
        if (SpinResult.squarePositions[LineNumber, 2] == 2) labelY = 0f;
        if (SpinResult.squarePositions[LineNumber, 2] == 1) labelY = 3f;

        WinLabel.transform.localPosition =
            new Vector3(WinLabel.transform.localPosition.x, labelY, 10);

        // Each audio number of the line is played when sound is on, except number 13 on the zombie
        // slot.
        if (SpinResult.winSquaresQnt[LineNumber] > 0)
        {
            //plays sound of icons animation start
            if (UserData.SoundOn)
                foreach (var i in SpinResult.audioNumbers[LineNumber])
                {
                    if (GraphicsDrawerBase.Instance.SlotName == "zombie" && i == 13)
                        continue;

                    SlotSoundManager.Instance.PlayIcon(i);
                }
        }

        GraphicsDrawerBase.Instance.ShowWinLine(WinLine);
    }

    /// <summary>
    /// LineMultiplierValue is 1-based and 0 means none; the array, its length and the drawer's list
    /// are checked first. E.g. a value of 2 activates LineMultiplier[1] and makes it white.
    /// </summary>
    public void CheckMultipliers()
    {
        if (SpinResult.LineMultiplierValue != null && LineNumber < SpinResult.LineMultiplierValue.Length
             && SpinResult.LineMultiplierValue[LineNumber] != 0 && GraphicsDrawerBase.Instance.LineMultiplier != null)
        {
            if (GraphicsDrawerBase.Instance.LineMultiplier[SpinResult.LineMultiplierValue[LineNumber] - 1] != null)
            {
                GraphicsDrawerBase.Instance.LineMultiplier[SpinResult.LineMultiplierValue[LineNumber] - 1].SetActive(true);
                GraphicsDrawerBase.Instance.LineMultiplier[SpinResult.LineMultiplierValue[LineNumber] - 1].GetComponent<SpriteRenderer>().color = Color.white;
            }
        }
    }
    

    #region ==================== METHODS ====================

        /// <summary>
        /// Polls each frame and ends when icons stop animating, when the drawer is gone, or on
        /// interruption.
        /// </summary>
        public override IEnumerable NextFrame()
        {
            // Waits for any action while it's active  
            while (IsActive && !IsInterrupted)
            {
                // Without a drawer, IsActive is cleared and the error is logged only after the
                // next frame.
                if (GraphicsDrawerBase.Instance == null)
                {
                    IsActive = false;
                    yield return null;
                    Debug.LogError("GameManager.CurrentGraphicsDrawerBase is null, aborting highlight");
                    
                }
                if (GraphicsDrawerBase.Instance != null)
                {
                    // The first frame with no icon animation does the cleanup below and ends the
                    // loop.
                    IsActive = GraphicsDrawerBase.Instance.IsIconsAnimating();
                    if (!IsActive)
                    {
                        WinLabel.gameObject.SetActive(false);
                        GraphicsDrawerBase.Instance.HideWinLine();
                        // Only the Faraoh and Dinner drawers get their icons' fall-back and their
                        // dark background hidden.
                        var drawer = GraphicsDrawerBase.Instance as FaraohGraphicsDrawer;

                        if (drawer != null)
                        {
                            var fgd = drawer;
                            fgd.IconsFallBack();
                            fgd.DarkBG.SetActive(false);
                        }

                        var graphicsDrawer = GraphicsDrawerBase.Instance as DinnerGraphicsDrawer;

                        if (graphicsDrawer != null)
                        {
                            var fgd = graphicsDrawer;
                            fgd.IconsFallBack();
                            fgd.DarkBG.SetActive(false);
                        }

                        // Every multiplier sprite gets the colour parsed from the fixed hex
                        // string.
                        if (GraphicsDrawerBase.Instance.LineMultiplier != null)
                        {
                            for (int i = 0; i < GraphicsDrawerBase.Instance.LineMultiplier.Length; i++)
                            {
                                var clr = new Color();
                                ColorUtility.TryParseHtmlString("#272727", out clr);
                                GraphicsDrawerBase.Instance.LineMultiplier[i].GetComponent<SpriteRenderer>().color = clr;
                            }
                        }
                    }
                }              

                yield return null;
            }

            // On interruption, every icon's animation is stopped directly, since the loop did not
            // wait for it to end, and the cleanup is repeated.
            if (IsInterrupted && GraphicsDrawerBase.Instance != null)
            {
                foreach (var reel in GraphicsDrawerBase.Instance.ReelDrawers)
                {
                    foreach (var icon in reel.IconDrawers)
                    {
                        icon.StopAnimate();
                    }
                }
                WinLabel.gameObject.SetActive(false);
                GraphicsDrawerBase.Instance.HideWinLine();
                var drawer = GraphicsDrawerBase.Instance as FaraohGraphicsDrawer;

                if (drawer != null)
                {
                    var fgd = drawer;
                    fgd.IconsFallBack();
                    fgd.DarkBG.SetActive(false);
                }

                var graphicsDrawer = GraphicsDrawerBase.Instance as DinnerGraphicsDrawer;
                if (graphicsDrawer != null)
                {
                    var fgd = graphicsDrawer;
                    fgd.IconsFallBack();
                    fgd.DarkBG.SetActive(false);
                }
                if (GraphicsDrawerBase.Instance.LineMultiplier != null)
                {
                    for (int i = 0; i < GraphicsDrawerBase.Instance.LineMultiplier.Length; i++)
                    {
                        var clr = new Color();
                        ColorUtility.TryParseHtmlString("#272727", out clr);
                        GraphicsDrawerBase.Instance.LineMultiplier[i].GetComponent<SpriteRenderer>().color = clr;
                    }
                }
        }
            
            // Glow removal runs on every exit path and needs a WinGlow on each icon.
            if (GraphicsDrawerBase.Instance != null)
            {
                foreach (var reel in GraphicsDrawerBase.Instance.ReelDrawers)
                {
                    foreach (var icon in reel.IconDrawers)
                    {
                        icon.GetComponent<WinGlow>().HideGlowAnimated();
                        icon.GetComponent<WinGlow>().HideGlowStatic();
                    }
                }

                //for wild
                if (GraphicsDrawerBase.Instance.SlotName == "west")
                {
                    // When the slot is named west, the drawer is cast to WestGraphicsDrawer, and
                    // each full wild that has a WinGlow loses its animated glow.
                    var wgd = (WestGraphicsDrawer) GraphicsDrawerBase.Instance;
                    foreach (var r in wgd.WildFull)
                    {
                        var glow = r.GetComponent<WinGlow>();
                        if (glow != null)
                        {
                            glow.HideGlowAnimated();
                        }
                    }
                }
            }    

            OnFinish();
        }

        #endregion
}
