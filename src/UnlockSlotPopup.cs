// Own popup: shows the showcase's prices of 24-hour and lifetime access to a locked slot, buys one (showcase products slot_<id>_24h and slot_<id>) and records the slot bought, which the purchase validation then opens.
using TMPro;
using UnityEngine;

public class UnlockSlotPopup : PopupBase
{
	/// <summary>
	/// Slot id of the latest purchase started here; -1 while none was.
	/// </summary>
	public static int LastBoughtSlot = -1;

	public int SlotIdToBuy;

	public TextMeshProUGUI SimpleAccessPrice;
	public TextMeshProUGUI LifetimeAccessPrice;

	/// <summary>
	/// The showcase lists slots 2..13 from index 0, prices in cents as its other products.
	/// </summary>
	public override void Start()
	{
		base.Start();
		int index = SlotIdToBuy - 2;
		if (ShowcaseManager.Slot24HPrices != null && index >= 0 && index < ShowcaseManager.Slot24HPrices.Length)
		{
			SimpleAccessPrice.text = (ShowcaseManager.Slot24HPrices[index] / 100f).ToString("C2", LocalizationSettings.CurrentLanguage.CultureInfo);
			LifetimeAccessPrice.text = (ShowcaseManager.SlotLifetimePrices[index] / 100f).ToString("C2", LocalizationSettings.CurrentLanguage.CultureInfo);
		}
	}

	public void SimpleAccessButton()
	{
		BuySlot("slot_" + SlotIdToBuy + "_24h");
	}

	public void LifetimeAccessButton()
	{
		BuySlot("slot_" + SlotIdToBuy);
	}

	public void LaterButton()
	{
		Hide();
	}

	private void BuySlot(string productId)
	{
		UnlockSlotPopup.LastBoughtSlot = SlotIdToBuy;
		SlotShopStatic.BuyItem(productId, null, 0, 0, null);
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
