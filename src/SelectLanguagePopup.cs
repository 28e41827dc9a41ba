// Own popup: the language choice; a language button makes that language current and saved, then the popup closes and raises HidePopup.
using UnityEngine;

public class SelectLanguagePopup : PopupBase
{
	public override void Start()
	{
		base.Start();
		OnShowPopup();
	}

	/// <summary>
	/// The language by its code (LanguageSettigs.Code, the index of its flag).
	/// </summary>
	public void SelectLanguage(int code)
	{
		LanguageSettigs language = LocalizationSettings.Languages.Find(x => x.Code == code);
		if (language != null)
		{
			LocalizationSettings.CurrentLanguage = language;
			LocalizationSettings.SaveLanguage();
			if (LoginPage.Instance != null && LoginPage.Instance.FlagImage != null && code < LoginPage.Instance.Flags.Length)
			{
				LoginPage.Instance.FlagImage.sprite = LoginPage.Instance.Flags[code];
			}
		}
		Hide();
	}

	public void CloseClick()
	{
		Hide();
	}

	public void Hide()
	{
		TweenScale tween = gameObject.GetComponent<TweenScale>();
		if (tween != null)
		{
			tween.onFinished.Add(new EventDelegate(new EventDelegate.Callback(this.OnHideEnd)));
			tween.PlayReverse();
		}
		else
		{
			OnHideEnd();
		}
	}

	private void OnHideEnd()
	{
		if (GameManager.CurrentDarkBGCanvas != null)
		{
			GameManager.CurrentDarkBGCanvas.SetActive(false);
		}
		PopupsManager.IsPopupShown = false;
		OnHidePopup();
		Destroy(gameObject);
	}
}
