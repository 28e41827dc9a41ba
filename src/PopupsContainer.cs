/*
 * Holds the popup prefabs and location logo sprites assigned in the Inspector, and shares them
 * through the static Instance. Start publishes that instance and tells ResourceInitializer the
 * container is ready, so other code should not read Instance before this Start has run.
 * ActiveSalePopup maps the sale name that OffersManager reports to the matching sale prefab, so
 * callers can open whichever sale is running without knowing its name. Any name outside the listed
 * cases gives null, so callers must check the result before instantiating it.
 */
using UnityEngine;

public class PopupsContainer : MonoBehaviour
{
	/// <summary>
	/// Null until Start runs; if several containers exist, the one whose Start runs last wins.
	/// </summary>
	public static PopupsContainer Instance;

	public Sprite[] LocationLogos;
	public GameObject FreeSpinsEndPopup;
	public GameObject BonusGameEndPopup;
	public GameObject InviteFriendsPopup;
	public GameObject SpecialPromotionsPopup;
	public GameObject LevelUpPopup;			// Level up popup
	public GameObject NewLocationPopup;		// New location popup
	public GameObject NewUpdatePopup;		// New update
	public GameObject RateUsPopup;			// Rate us popup
	public GameObject FBConnectPopup;
	public GameObject FBLoginConfirmationPopup;
	public GameObject MergeFBAndGuestPopup;
	public GameObject FBLoginPopup;
	public GameObject FBBalanceSyncPopup;
	public GameObject NotEnoughCoinsPopup;
	public GameObject NeedMoreGems;
	public GameObject SessionCompletePopup;
	public GameObject ServerNotRespondPopup;
	public GameObject NoConnectionPopup;
	public GameObject ShopPopup;			// Shop popup
	public GameObject FBShopPopup;			// FB shop popup
	public GameObject OptionsPopup;			// Options popup
	public GameObject AchievementPopup;		// Achievement popup
	public GameObject AchievementListPopup; // Achievement list popup
	public GameObject BuySlotPopup;			// Buy slot popup
	public GameObject FriendInvitedPopup;	// Friends invitation popup
	public GameObject AboutPopup;			// About popup
	public GameObject GiftsPopup;			// Gifts popup
	public GameObject SomethingWrongPopup;
	public GameObject DownloadPopup;
	public GameObject NewcomerSale;
	public GameObject BeerfestSale;
	public GameObject CamelotSale;
	public GameObject NFLSale;
	public GameObject ValentineSale;
	public GameObject PatrickSale;
	public GameObject GemSale;
	public GameObject SelectLanguagePopup;	// Select language popup
	public GameObject FreeSlotsPopup;		// Free slots popup popup
	public GameObject FreeSlotsEndPopup;	// Free slots end popup
	public GameObject FBLoginErrorPopup;
	public GameObject PurchaseCancelPopup; // Purchase was cancelled
	public GameObject MobilePopup; // Mobile popup
	public GameObject MaintenancePopup;

	private void Start()
	{
		Instance = this;
		// Set only after Instance is assigned, so anything waiting on this flag sees a usable
		// Instance.
		ResourceInitializer.Instance.PopupsContainerInitialized = true;
	}

	/// <summary>
	/// The string match is exact and case-sensitive: "Gems" returns GemSale, while "gems" or a null
	/// name falls through to null.
	/// </summary>
	public GameObject ActiveSalePopup()
	{
		Debug.LogError("Active sale name = " + OffersManager.ActiveSaleName);
		switch (OffersManager.ActiveSaleName)
		{
		case "Newcomer":
			return NewcomerSale;
		case "NFL":
			return NFLSale;
		case "Valentine":
			return ValentineSale;
		case "Patrick":
			return PatrickSale;
		case "Camelot":
			return CamelotSale;
		case "Beerfest":
			return BeerfestSale;
		case "Gems":
			return GemSale;
		}
		return null;
	}
}
