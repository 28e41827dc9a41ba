/*
 * Highlights all winning lines at once on the Dinner reels for at least 1.6 seconds. StartEvent
 * starts a timer that calls FinishHighlight, glows the matched and unmatched icons of each line,
 * and shows the total win label and every line. NextFrame first waits for that timer flag. It then
 * polls icon animation and, once animation stops or the event is interrupted, hides the frames,
 * label, lines, dark background and glows.
 */
using System.Collections;
using System.Globalization;
using TMPro;
using UnityEngine;


public class DinnerHighlightWinLines : GameEvent
{
	private readonly int[] _winLines;
	private readonly SpinResult _spinResult;
	private readonly TextMeshPro _winLabel;
	private readonly GameObject _darkBG;

	/// <summary>
	/// Seconds until the timer sets allDone; NextFrame cannot reach its cleanup before then.
	/// </summary>
	private float timeToShowLines = 1.6f;
	private bool allDone;
	private readonly bool _iceCreamSpecial;

	public DinnerHighlightWinLines(SpinResult spinResult, int[] winLines, GameObject darkBG, bool iceCreamSpec)
	{
		_spinResult = spinResult;
		_winLabel = GraphicsDrawerBase.Instance.WinLabelCurrentLine.GetComponent<TextMeshPro>();
		_winLines = winLines;
		_darkBG = darkBG;
		_iceCreamSpecial = iceCreamSpec;
	}

	/// <summary>
	/// Invoked by the timer action, it only raises the flag that NextFrame waits on.
	/// </summary>
	public void FinishHighlight()
	{
		allDone = true;
	}

    public override void StartEvent()
	{
		OnStart();

        var timer = Timer.CreateTimer("Timer");
        timer.AddAction(FinishHighlight, timeToShowLines);
        timer.StartTimer();

		if (UserData.FreeSpins == 0 && UserData.RiskGameAvailable && !_spinResult.UserStatus.bonusGameAvailable)
		{
			SlotGui.Instance.GUI_DoubleButton.gameObject.SetActive(true);
			CommonSoundController.PlayDoubleButton();
		}

		if (_iceCreamSpecial)
		{
			foreach (var reelDrawer in GraphicsDrawerBase.Instance.ReelDrawers)
			{
				foreach (var draw in reelDrawer.IconDrawers)
				{
					if(draw.IconId == 8)
						draw.gameObject.transform.GetChild(0).gameObject.active = true;
				}
			}
		}

		SlotGui.Instance.WinParticles.gameObject.SetActive(true);

		int line = 0;
		// Row i of winSquaresQnt, invertStatus and squarePositions is read for the i-th array
		// entry. Inverted lines count their matched icons from reel 4 downward.
		for (int i = 0; i < _winLines.Length; i++)
		{
	        for (int j = 0; j < _spinResult.winSquaresQnt[i]; j++)
	        {
	            if(_spinResult.invertStatus[i] == true)
	            {
	                Debug.Log("Invert status");
	                GraphicsDrawerBase.Instance.IconAnimatedGlow(5 - j - 1, _spinResult.squarePositions[i, 5 - j - 1]);
	            }
	            else
	            {
	                Debug.Log("Invert status else");
	                GraphicsDrawerBase.Instance.IconAnimatedGlow(j, _spinResult.squarePositions[i, j]);
	            }
	        }

	        for (int j = _spinResult.winSquaresQnt[i]; j < 5; j++)
	        {
			int reelIndex = _spinResult.invertStatus[i] ? 5 - j - 1 : j;
			GraphicsDrawerBase.Instance.IconStaticGlow(reelIndex, _spinResult.squarePositions[i, reelIndex]);
	        }

			// After the loop, line holds the last index, so the label is placed by the middle-reel
			// row of the last line; with an empty array it stays 0.
			line = i;
		}

		_winLabel.gameObject.SetActive(true);
        // Shows the overall last win with invariant number formatting, rather than a per-line "+"
        // amount.
        _winLabel.text = SpinResult.LastWin.ToString(CultureInfo.InvariantCulture);
		UserData.Win = UserData.TotalWin;

		float y = 0;
		if (_spinResult.squarePositions[line, 2] == 3) y = -380;
        if (_spinResult.squarePositions[line, 2] == 2) y = -52;
        if (_spinResult.squarePositions[line, 2] == 1) y = 235;

        _winLabel.transform.localPosition = new Vector3(_winLabel.transform.localPosition.x, y, 10f);

		GraphicsDrawerBase.Instance.ShowWinLineAll(_winLines);
	}

	public override IEnumerable NextFrame()
	{
		// Yielding here keeps the lines visible until the 1.6-second timer fires, even if icon
		// animation has already stopped.
		while (!allDone)
		{
			yield return null;
		}

		while (IsActive && !IsInterrupted)
		{
			IsActive = GraphicsDrawerBase.Instance.IsIconsAnimating();
			if (!IsActive)
			{
				((DinnerGraphicsDrawer)GraphicsDrawerBase.Instance).HideAllFrames();

				_winLabel.gameObject.SetActive(false);
				GraphicsDrawerBase.Instance.HideWinLine(true);
				if (_darkBG != null)
					_darkBG.SetActive(false);
			}
			yield return null;
		}

		if (IsInterrupted)
		{
			foreach (var reel in GraphicsDrawerBase.Instance.ReelDrawers)
			{
				foreach (var icon in reel.IconDrawers)
					icon.StopAnimate();
			}
			((DinnerGraphicsDrawer)GraphicsDrawerBase.Instance).HideAllFrames();

			_winLabel.gameObject.SetActive(false);
			GraphicsDrawerBase.Instance.HideWinLine(false);
			if (_darkBG != null)
				_darkBG.SetActive(false);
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
