// Own popup: buys 24-hour or lifetime access to a locked slot (showcase products slot_<id>_24h and slot_<id>) and records the slot bought, which the purchase validation then opens.
using UnityEngine;

public class UnlockSlotPopup : PopupBase
{
	/// <summary>
	/// Slot id of the latest purchase started here; -1 while none was.
	/// </summary>
	public static int LastBoughtSlot = -1;

	public int SlotIdToBuy;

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
