/*
 * Highlights every winning line of a spin at once with a single total-win label. StartEvent starts
 * a 1.6 second timer that sets allDone. It shows particles, the optional double button and dark
 * background, glows the winning and remaining icons of each line, lights line multipliers, places
 * the label by the last line's middle reel and draws all lines. NextFrame waits for the timer,
 * then polls each frame until icon animation ends or the event is interrupted. Last, it clears the
 * label, lines, glows and multiplier colours before OnFinish.
 */
using System.Collections;
using System.Globalization;
using TMPro;
using UnityEngine;

public class HighlightAllWinLines : GameEvent
{
    /// <summary>
    /// Its length bounds the per-line loop, and the loop index l also indexes the per-line
    /// SpinResult arrays.
    /// </summary>
    protected readonly int[] WinLines;
    protected readonly SpinResult SpinResult;
    protected readonly TextMeshPro WinLabel;
    protected readonly GameObject DarkBG;
    /// <summary>
    /// When true, the winning icons on each line are moved to local z 70 before glowing.
    /// </summary>
    protected readonly bool NeedsBringToFront;

    /// <summary>
    /// Set by the timer callback; NextFrame does not start polling animation state until it is
    /// true.
    /// </summary>
    private bool allDone;
    /// <summary>
    /// Seconds the highlight is shown before NextFrame begins checking whether icons still animate.
    /// </summary>
    private float timeToShowLines = 1.6f;
    public HighlightAllWinLines(SpinResult spinResult, int[] winLines, GameObject darkBg = null,
        bool needsBringToFront = false)
    {
        SpinResult = spinResult;
        // Reads the label from GraphicsDrawerBase.Instance, so a drawer must exist when the event
        // is built.
        WinLabel = GraphicsDrawerBase.Instance.WinLabelCurrentLine.GetComponent<TextMeshPro>();
        WinLines = winLines;
        DarkBG = darkBg;
        NeedsBringToFront = needsBringToFront;
        allDone = false;
    }

    public void FinishHighlight()
    {
        allDone = true;
    }

    public override void StartEvent()
    {
        OnStart();
        // The timer calls FinishHighlight once after timeToShowLines, which releases the first
        // wait in NextFrame.
        Timer t = Timer.CreateTimer("Timer");
        t.AddAction(FinishHighlight, timeToShowLines);
        t.StartTimer();
        SlotGui.Instance.WinParticles.gameObject.SetActive(true);

        // The double button is offered only outside free spins, when risk is available and no
        // bonus game is pending.
        if (UserData.FreeSpins == 0 && UserData.RiskGameAvailable && !SpinResult.UserStatus.bonusGameAvailable)
        {
            SlotGui.Instance.GUI_DoubleButton.gameObject.SetActive(true);
            CommonSoundController.PlayDoubleButton();
        }

        if (DarkBG != null)
            DarkBG.SetActive(true);

        var currentLineNumber = 0;
        for (var l = 0; l < WinLines.Length; l++)
        {
            // The first winSquaresQnt[l] icons of the line win; with invertStatus set they are
            // counted from the last reel, so j 0, 1, 2 map to reels 4, 3, 2.
            for (var j = 0; j < SpinResult.winSquaresQnt[l]; j++)
            {
                if (NeedsBringToFront)
                {
                    var r = SpinResult.invertStatus[l] ? 5 - j - 1 : j;
                    foreach (var s in GraphicsDrawerBase.Instance.ReelDrawers[r].IconDrawers)
                    {
                        // Only the icon whose Number matches InvertIconNum of the line's row on
                        // reel r is moved.
                        if (s.Number == GraphicsDrawerBase.Instance.InvertIconNum(SpinResult.squarePositions[l, r]))
                            s.transform.localPosition = new Vector3(s.transform.localPosition.x,
                                s.transform.localPosition.y, 70);
                    }
                }

                if (SpinResult.invertStatus[l])
                    GraphicsDrawerBase.Instance.IconAnimatedGlow(5 - j - 1,
                        SpinResult.squarePositions[l, 5 - j - 1]);
                else
                    GraphicsDrawerBase.Instance.IconAnimatedGlow(j, SpinResult.squarePositions[l, j]);
                
            }

            // The rest of the line gets a static glow; e.g. a 3-icon win makes reels 3 and 4
            // static, or reels 1 and 0 when inverted.
            for (var k = SpinResult.winSquaresQnt[l]; k < 5; k++)
                if (SpinResult.invertStatus[l])
                    GraphicsDrawerBase.Instance.IconStaticGlow(5 - k - 1,
                        SpinResult.squarePositions[l, 5 - k - 1]);
                else
                    GraphicsDrawerBase.Instance.IconStaticGlow(k, SpinResult.squarePositions[l, k]);

            if (UserData.LevelName == "Valentine" || UserData.LevelName == "Patrick")
            {
                if (SpinResult.valentineMultipliers[l] > 1)
                    WinLabel.text = SpinResult.eachLineCoinsWon[l] + " x" + SpinResult.valentineMultipliers[l];
            }

            // The multiplier value is 1-based and 0 means none; e.g. a value of 2 activates
            // LineMultiplier[1] and makes it white.
            if (SpinResult.LineMultiplierValue != null
                && l < SpinResult.LineMultiplierValue.Length
                && SpinResult.LineMultiplierValue[l] != 0
                && GraphicsDrawerBase.Instance.LineMultiplier != null)
            {
                if (GraphicsDrawerBase.Instance.LineMultiplier[SpinResult.LineMultiplierValue[l] - 1] != null)
                {
                   GraphicsDrawerBase.Instance.LineMultiplier[SpinResult.LineMultiplierValue[l] - 1].SetActive(true);
                   GraphicsDrawerBase.Instance.LineMultiplier[SpinResult.LineMultiplierValue[l] - 1].GetComponent<SpriteRenderer>().color = Color.white;
                }
            }
            // After the loop this holds the last line index, which positions the label below.
            currentLineNumber = l;
        }

        WinLabel.gameObject.SetActive(true);
        WinLabel.text = SpinResult.LastWin.ToString(CultureInfo.InvariantCulture);
        UserData.Win = UserData.TotalWin;

        var labelY = 0f;
        // The last line's row on the middle reel sets the label height: row 3 gives -3, 2 gives 0,
        // 1 gives 3, and any other value keeps 0.
        if (SpinResult.squarePositions[currentLineNumber, 2] == 3) labelY = -3f;
        if (SpinResult.squarePositions[currentLineNumber, 2] == 2) labelY = 0f;
        if (SpinResult.squarePositions[currentLineNumber, 2] == 1) labelY = 3f;

        WinLabel.transform.localPosition =
            new Vector3(WinLabel.transform.localPosition.x, labelY, 10);

        //highlight ALL the win lines with just one label
        GraphicsDrawerBase.Instance.ShowWinLineAll(WinLines);
    }

    public override IEnumerable NextFrame()
    {
        // Nothing is polled until the timer has fired.
        while(!allDone)
            yield return null;
        // Waits for animation to end 
        while (IsActive && !IsInterrupted)
        {
            // With no drawer, IsActive is cleared so the loop ends; the error is logged only after
            // the next frame.
            if (GraphicsDrawerBase.Instance == null)
            {
                IsActive = false;
                yield return null;
                Debug.LogError("GameManager.CurrentGraphicsDrawerBase is null, aborting highlight");
            }
            if (GraphicsDrawerBase.Instance != null)
            {
                // The first frame with no icon animation hides the label and lines here and ends
                // the loop.
                IsActive = GraphicsDrawerBase.Instance.IsIconsAnimating();
                if (!IsActive)
                {
                    WinLabel.gameObject.SetActive(false);
                    GraphicsDrawerBase.Instance.HideWinLine(true);
                    // Only the Faraoh and Dinner drawers get their icons' fall-back and their dark
                    // background hidden.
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
                }
            }
            yield return null;
        }

        // On interruption, icon animation is stopped directly, since the loop did not wait for it
        // to end, before the same cleanup and a multiplier colour reset.
        if (IsInterrupted)
        {
            if (GraphicsDrawerBase.Instance != null)
            {
                foreach (var reel in GraphicsDrawerBase.Instance.ReelDrawers)
                {
                    foreach (var icon in reel.IconDrawers)
                    {
                        icon.StopAnimate();
                    }
                }
                WinLabel.gameObject.SetActive(false);
                GraphicsDrawerBase.Instance.HideWinLine(true);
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
            }

            if (GraphicsDrawerBase.Instance != null && GraphicsDrawerBase.Instance.LineMultiplier != null)
            {
                for (int i = 0; i < GraphicsDrawerBase.Instance.LineMultiplier.Length; i++)
                {
                    var clr = new Color();
                    // TryParseHtmlString fills clr from the fixed hex code, and the same colour
                    // goes to every multiplier.
                    ColorUtility.TryParseHtmlString("#272727", out clr);
                    GraphicsDrawerBase.Instance.LineMultiplier[i].GetComponent<SpriteRenderer>().color = clr;
                }
            }
        }

        // Runs on every exit path: removes animated and static glow from each icon, which needs a
        // WinGlow on each.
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

            // Multiplier colours are set again here however the loop ended.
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
        OnFinish();
    }
}
