/*
 * Highlights one winning line on the Dinner reels. StartEvent animates and glows the matched
 * icons, gives the rest of the line a static glow, shows the line's coin label and the line
 * itself, and plays icon sounds. NextFrame polls the shared drawer until icon animation stops or
 * the event is interrupted, then hides frames, label, line, the optional dark background and both
 * glow kinds on every icon.
 */
using System.Collections;
using TMPro;
using UnityEngine;


public class DinnerHighlightWinLine : GameEvent
{
	private readonly int _lineNumber;
	private readonly int _winLine;
	private readonly SpinResult _spinResult;
	private readonly TextMeshPro _winLabel;
	private readonly GameObject _darkBG;
	private readonly bool _iceCreamSpecial;

	public DinnerHighlightWinLine(int lineNumber, SpinResult spinResult, int winLine, GameObject darkBG, bool iceCreamSpec)
	{
		_lineNumber = lineNumber;
		_spinResult = spinResult;
		_winLabel = GraphicsDrawerBase.Instance.WinLabelCurrentLine.GetComponent<TextMeshPro>();
		_winLine = winLine;
		_darkBG = darkBG;
		_iceCreamSpecial = iceCreamSpec;
	}

	public override void StartEvent()
	{
		OnStart();
		
		// The double button appears only when no free spins are left, the risk game is available
		// and no bonus game is pending.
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
					// Only icons with id 8 have their first child activated, and only when the
					// constructor flag was set.
					if(draw.IconId == 8)
						draw.gameObject.transform.GetChild(0).gameObject.active = true;
				}
			}
		}

		SlotGui.Instance.WinParticles.gameObject.SetActive(true);

		Debug.Log("-------Dinner glow----------");
		// winSquaresQnt gives how many icons of the line matched. With invertStatus set they are
		// counted from the last reel, so i = 0, 1, 2 maps to reels 4, 3, 2.
		for (int i = 0; i < _spinResult.winSquaresQnt[_lineNumber]; i++)
		{
			if (_spinResult.invertStatus[_lineNumber] == true)
			{
				Debug.Log("Invert status");
				GraphicsDrawerBase.Instance.AnimateIcon(5 - i - 1, _spinResult.squarePositions[_lineNumber, 5 - i - 1]);
				GraphicsDrawerBase.Instance.IconAnimatedGlow(5 - i - 1, _spinResult.squarePositions[_lineNumber, 5 - i - 1]);
			}
			else
			{
				Debug.Log("Invert status else");
				GraphicsDrawerBase.Instance.AnimateIcon(i, _spinResult.squarePositions[_lineNumber, i]);
				GraphicsDrawerBase.Instance.IconAnimatedGlow(i, _spinResult.squarePositions[_lineNumber, i]);
			}
		}

		// The remaining reels of the line get a static glow. For example, 3 matched icons on an
		// inverted line leave i = 3 and 4, which are reels 1 and 0.
		for (int i = _spinResult.winSquaresQnt[_lineNumber] ; i < 5; i++)
		{
			int reelIndex = _spinResult.invertStatus[_lineNumber] ? 5 - i - 1 : i;
			GraphicsDrawerBase.Instance.IconStaticGlow(reelIndex, _spinResult.squarePositions[_lineNumber, reelIndex]);
		}

		_winLabel.gameObject.SetActive(true);
		_winLabel.text = "+" + _spinResult.eachLineCoinsWon[_lineNumber];
		UserData.Win = UserData.TotalWin;

		float y = 0f;
		// The row of the line on the middle reel picks the label height: row 3 gives -380, row 2
		// gives -52 and row 1 gives 235. Any other row leaves y at 0.
		if (_spinResult.squarePositions[_lineNumber, 2] == 3) y = -380;
		if (_spinResult.squarePositions[_lineNumber, 2] == 2) y = -52;
		if (_spinResult.squarePositions[_lineNumber, 2] == 1) y = 235;
			
		_winLabel.transform.localPosition = new Vector3( _winLabel.transform.localPosition.x, y, 10f);
			
		bool needToPlaywScatter = false;
		int currIconId = -1;
		// currIconId keeps the id of the last matched icon that is not 0, and it stays -1 if every
		// matched icon is 0. Any id-0 match adds a second sound with id 0.
		if (_spinResult.winSquaresQnt[_lineNumber] > 0)
		{
			for (int i = 0; i < _spinResult.winSquaresQnt[_lineNumber]; i++)
			{
				int reelIndex = _spinResult.invertStatus[_lineNumber] ? 5 - i - 1 : i;
				if (GraphicsDrawerBase.Instance.GetIconId(reelIndex, _spinResult.squarePositions[_lineNumber, reelIndex]) == 0)
					needToPlaywScatter = true;
				else
					currIconId = GraphicsDrawerBase.Instance.GetIconId(reelIndex, _spinResult.squarePositions[_lineNumber, reelIndex]);
			}

			if (UserData.SoundOn)
				SlotSoundManager.Instance.PlayIcon(currIconId, 1f);

			if (needToPlaywScatter && UserData.SoundOn)
				SlotSoundManager.Instance.PlayIcon(0, 1f);
		}

		GraphicsDrawerBase.Instance.ShowWinLine(_winLine);
	}

	public override IEnumerable NextFrame()
	{
		while (IsActive && !IsInterrupted)
		{
			IsActive = GraphicsDrawerBase.Instance.IsIconsAnimating();
			if (!IsActive)
			{
				((DinnerGraphicsDrawer) GraphicsDrawerBase.Instance).HideAllFrames();

				_winLabel.gameObject.SetActive(false);
				GraphicsDrawerBase.Instance.HideWinLine(false);
				if(_darkBG != null)
					_darkBG.SetActive(false);
			}
			yield return null;
		}

		// On interruption the polling loop exits before its own cleanup, so animation is stopped
		// and the same elements are hidden here.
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

		// Both glow kinds are cleared on every icon, whether the event ended normally or was
		// interrupted.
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
