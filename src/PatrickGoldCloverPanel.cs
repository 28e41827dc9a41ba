/*
 * Plays out a pick-one clover panel. Start resets every clover to its first frame and shows the
 * "choose" prompt after 0.3 seconds. An outside call to ShowResult locks all buttons, finds the
 * item whose button matches the server number, and plays that clover. When that clover ends, an
 * iTween fade calls ShowWin, which starts a timed chain through ShowTrueWinValue, ShowOther,
 * ShowOtherLabels and ClosePanel. ClosePanel shrinks the panel, tells PatrickStage1 to hide it,
 * and destroys the panel. Steps are chained by method-name strings, so renaming any of them breaks
 * the sequence silently.
 */
using UnityEngine;
using System.Collections.Generic;

public class PatrickGoldCloverPanel : MonoBehaviour
{
	public PatrickItemsContainer[] Items;
	public PatrickStage1Object[] Buttons;

	public AudioClip PickChooseOne;
	public AudioClip HideChooseOne;
	public AudioClip PickDouble;

	/// <summary>
	/// Index of the picked item in Items and Buttons, set by ShowResult and read by every later
	/// step.
	/// </summary>
	private int _winLabel;
	public PatrickStage1 Stage1;
	
	void Start ()
	{
		Stage1 = FindObjectOfType<PatrickStage1>();
		foreach(PatrickItemsContainer item in Items)
		{
			item.Clover.mIndex = 0;
			item.Clover.gameObject.GetComponent<SpriteRenderer>().sprite = item.Clover.frames[0];
		}
		Invoke("ShowChoose", 0.3f);
	}

	void ShowChoose()
	{
		Stage1.Choose.gameObject.SetActive(true);
	}

	public void ShowResult(int number)
	{
		if (PatrickStage1.CurrentMultiplier > 1)
			Stage1.gameObject.GetComponent<AudioSource>().PlayOneShot(PickDouble);
		Stage1.gameObject.GetComponent<AudioSource>().PlayOneShot(PickChooseOne);
		for (int i = 0; i < Buttons.Length; i++)
		{
			Buttons[i].CanSelect = false;
			// If no button matches, _winLabel keeps its old value and no clover plays, so ShowWin
			// is never reached.
			if(Buttons[i].Number == number)
			{
				_winLabel = i;
				// The handler reads _winLabel, not i, and runs once the clover animation ends.
				Items[i].Clover.EndEvent += delegate
				{
					Color js = Items[_winLabel].Clover.gameObject.GetComponent<SpriteRenderer>().color;
                    js.a = 0;
                    // iTween calls ShowWin by name on this gameObject once the half-second fade to
                    // transparent is done.
                    iTween.ColorTo(
                        Items[_winLabel].Clover.gameObject,
                        iTween.Hash("color", js, "time", 0.5f, "easetype", "linear", "oncomplete", "ShowWin",
						            "oncompletetarget", gameObject));
                    Items[_winLabel].CloverGray.SetActive(true);
                    iTween.FadeFrom(Items[_winLabel].CloverGray, iTween.Hash("amount", 0, "time", 0.5f, "easetype", "linear"));
				};
				Items[i].Clover.framerate = 24;
				Items[i].Clover.Play();
			}
		}
		Stage1.Choose.gameObject.SetActive(false);
	}

	void ShowWin()
	{
		Color color = Color.yellow;
		Stage1.GoldPanelLabels[_winLabel].color = color;
		// The label first shows the win without the multiplier; for example, CurrentWin 600 with
		// multiplier 2 shows 300 here, then 600 half a second later.
		Stage1.GoldPanelLabels[_winLabel].text = (PatrickStage1.CurrentWin / PatrickStage1.CurrentMultiplier).ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
		Stage1.GoldPanelLabels[_winLabel].gameObject.SetActive(true);
		Invoke("ShowTrueWinValue", 0.5f);
		Invoke("ShowOther", 0.8f);
	}

	void ShowTrueWinValue()
	{
		if (PatrickStage1.CurrentMultiplier > 1)
			Items[_winLabel].Glow.Play();
		Stage1.GoldPanelLabels[_winLabel].text = PatrickStage1.CurrentWin.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
	}

	void ShowOther()
	{
		for (int i = 0; i < Items.Length; i++)
		{
			if (i != _winLabel)
			{
			    // The copy f gives each handler its own item index; capturing i would leave every
			    // handler with the final loop value.
			    int f = i;
				Items[i].Clover.EndEvent += delegate {
				    Color color =Items[f].Clover.gameObject.GetComponent<SpriteRenderer>().color;
                    color.a = 0;
                    iTween.ColorTo(Items[f].Clover.gameObject, iTween.Hash("color", color, "time", 0.5f, "easetype", "linear"));
                    Items[f].CloverGray.SetActive(true);
                    iTween.FadeFrom(Items[f].CloverGray, iTween.Hash("amount", 0, "time", 0.5f, "easetype", "linear"));
                };
                Items[i].Clover.framerate = 24;
				Items[i].Clover.Play();
			}
		}
		Invoke("ShowOtherLabels", 0.5f);
	}

	void ShowOtherLabels()
	{
        List<int> list = new List<int> { 3, 4, 5, 5, 10 };
	    // Remove drops only the first match, so when the real multiplier is 5 the list becomes 3,
	    // 4, 5, 10 and one 5 can still be shown.
	    list.Remove(PatrickStage1.AdditionalMultiplier);
        int firstPart = PatrickStage1.CurrentWin/PatrickStage1.AdditionalMultiplier;
		for (int i = 0; i < Items.Length; i++)
		{
			if (i != _winLabel)
			{
                // The returned value is used as an index into list and then removed, so no decoy
                // value is drawn twice.
                int random = list.GetRandomElement();
			    int randomValue = list[random];
				list.RemoveAt(random);
				// For example, CurrentWin 1000, AdditionalMultiplier 5 and CurrentMultiplier 1
				// give firstPart 200, so a drawn 3 shows 600.
				Stage1.GoldPanelLabels[i].text = (firstPart * randomValue * PatrickStage1.CurrentMultiplier).ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
				Color color = Color.gray;
                Stage1.GoldPanelLabels[i].color = color;
				Stage1.GoldPanelLabels[i].gameObject.SetActive(true);
			}
		}
		Invoke("ClosePanel", 2f);
	}

	void ClosePanel()
	{
		PatrickStage1 stage = FindObjectOfType<PatrickStage1>();
		stage.Choose.gameObject.SetActive(false);
		EventDelegate del = new EventDelegate(() =>
		                                      {
			stage.GoldCloverHide();
			Destroy(gameObject);
		});
		// Hides GoldPanelLabels 0 through 4 regardless of how many items the panel has.
		for (int i = 0; i < 5; i++)
		{
			Stage1.GoldPanelLabels[i].gameObject.SetActive(false);
		}
		GetComponent<AudioSource>().PlayOneShot(HideChooseOne);
		// The panel is destroyed only when the reversed scale tween finishes, after PatrickStage1
		// has been told to hide it.
		gameObject.GetComponent<TweenScale>().onFinished.Add(del);
		gameObject.GetComponent<TweenScale>().PlayReverse();
	}
}
