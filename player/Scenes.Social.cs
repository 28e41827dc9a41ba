// The scene table's social part: the Facebook login error popup, the legacy start scene, and the lobby's social panel with its friends, gifts and invitations.
using System;
using System.Collections.Generic;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>Friend icons of the social panel: one per friend of friends.limit(20).</summary>
	private const int FriendIcons = 20;

	/// <summary>Rows of the Gifts popup's collect tab.</summary>
	private const int GiftRows = 10;

	/// <summary>
	/// Registers the start scene under a name, declares the two popup fields, each with its script
	/// and the TweenScale that opens and closes it, and has the gifts popup prefab built by
	/// GiftsPopup below.
	/// </summary>
	static partial void RegisterSocialScenes()
	{
		// The legacy start scene (StartScreen / GameCenterSlot); the code loads it by no name, so it is registered as "StartScreen".
		Engine.RegisterScene("StartScreen", StartScreen);
		Field("PopupsContainer.FBLoginErrorPopup", typeof(FBLoginErrorPopup), typeof(TweenScale));
		Field("PopupsContainer.FriendInvitedPopup", typeof(FriendInvitedPopup), typeof(TweenScale));
		Engine.RegisterPrefab("PopupsContainer.GiftsPopup", GiftsPopup);
	}

	/// <summary>
	/// Builds the start screen: three login buttons wired to StartScreen's handlers, with the
	/// Facebook one hidden, a localizer, and a StartScreenGui. The canvas is looked up only after
	/// Common has run.
	/// </summary>
	private static void StartScreen()
	{
		Common();
		Add("ResourceInitializer", null, typeof(ResourceInitializer));
		Transform canvas = GameObject.Find("Canvas").transform;
		StartScreen screen = Add("StartScreen", canvas, typeof(StartScreen)).GetComponent<StartScreen>();
		screen.FBLoginBtn = Add("FBLoginBtn", canvas, typeof(Image), typeof(Button));
		screen.FBLoginBtn.SetActive(false);
		screen.FBLoginBtn.GetComponent<Button>().onClick.AddListener(screen.OnFacebookLogin);
		screen.GuestLoginBtn = Add("GuestLoginBtn", canvas, typeof(Image), typeof(Button));
		screen.GuestLoginBtn.GetComponent<Button>().onClick.AddListener(screen.OnGuestLogin);
		screen.GCLoginBtn = Add("GCLoginBtn", canvas, typeof(Image), typeof(Button));
		screen.GCLoginBtn.GetComponent<Button>().onClick.AddListener(screen.OnGCLogin);
		Add("StartScreenLocalizer", canvas, typeof(StartScreenLocalizer));
		StartScreenGui gui = Add("StartScreenGui", canvas, typeof(StartScreenGui)).GetComponent<StartScreenGui>();
		// StartScreenGui gets the same objects StartScreen holds, so both act on one guest button
		// and one Facebook button; the Game Center button is given only to StartScreen.
		gui.GuestLoginButton = screen.GuestLoginBtn;
		gui.FacebookLoginButton = screen.FBLoginBtn;
	}

	/// <summary>
	/// Fills the gifts prefab with a GiftsController whose GiftsItems holds GiftRows rows, all
	/// starting hidden; for i = 0 the row is Gift1, with children Gift1Name, Gift1Avatar and
	/// Gift1Collect.
	/// </summary>
	private static void GiftsPopup(GameObject popup)
	{
		GiftsController gifts = popup.AddComponent<GiftsController>();
		popup.AddComponent<TweenScale>();
		gifts.GiftsItems = new GiftsItem[GiftRows];
		for (int i = 0; i < GiftRows; i++)
		{
			string name = "Gift" + (i + 1);
			GiftsItem item = Add(name, popup.transform, typeof(GiftsItem)).GetComponent<GiftsItem>();
			item.Name = Add(name + "Name", item.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
			item.Avatar = Add(name + "Avatar", item.transform, typeof(Image)).GetComponent<Image>();
			item.Collect = Add(name + "Collect", item.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
			item.gameObject.SetActive(false);
			gifts.GiftsItems[i] = item;
		}
	}

	/// <summary>
	/// Adds the lobby's social parts to its canvas: a hidden banner and the invite and gift
	/// buttons, wired to LobbyGui, then a SocialPanel with FriendIcons friend avatars and its own
	/// three buttons.
	/// </summary>
	static partial void FillLobbySocial(Lobby lobby, Transform canvas)
	{
		LobbyGui gui = lobby.GetComponent<LobbyGui>();
		// PopupsManager.Show puts the NGUI popups (FriendInvitedPopup) under "UI Root".
		if (GameObject.Find("UI Root") == null)
		{
			// Made only when missing, so a scene that already has one keeps a single UI Root.
			Add("UI Root", null, typeof(UIRoot));
		}
		gui.SocialBanner = Add("SocialBanner", canvas, typeof(Image), typeof(Button));
		gui.SocialBanner.SetActive(false);
		gui.SocialBanner.GetComponent<Button>().onClick.AddListener(gui.FBLoginBannerClick);
		Add("FBInviteButton", canvas, typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(gui.FBInviteClick);
		Add("FBGiftButton", canvas, typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(gui.FBGiftClick);

		GameObject panelObject = Add("SocialPanel", canvas, typeof(RectTransform));
		// Kept inactive while SocialPanel is added and filled, so Unity runs its Awake and
		// OnEnable only when the panel is activated at the end, once FriendsPanel and UserIcons
		// are set.
		panelObject.SetActive(false);
		SocialPanel panel = panelObject.AddComponent<SocialPanel>();
		gui.SocialPanelParent = panelObject;
		panel.FriendsPanel = Add("FriendsPanel", panelObject.transform, typeof(RectTransform)).GetComponent<RectTransform>();
		panel.UserIcons = new List<GameObject>();
		// Counts from 1 to FriendIcons inclusive; with i = 3 the icon is Friend3, with children
		// Friend3Name, Friend3Picture, Friend3Gift and Friend3Coins.
		for (int i = 1; i <= FriendIcons; i++)
		{
			GameObject icon = Add("Friend" + i, panel.FriendsPanel, typeof(RectTransform));
			icon.SetActive(false);
			SocialFriendAvatar avatar = icon.AddComponent<SocialFriendAvatar>();
			avatar.CanvasUserNameLabel = Add("Friend" + i + "Name", icon.transform, typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
			// The NGUI label goes on the same object as the TextMeshPro text, so both name fields
			// refer to one object.
			avatar.UserNameLabel = avatar.CanvasUserNameLabel.gameObject.AddComponent<UILabel>();
			avatar.CanvasUserPicture = Add("Friend" + i + "Picture", icon.transform, typeof(Image)).GetComponent<Image>();
			avatar.SendGiftBtn = Add("Friend" + i + "Gift", icon.transform, typeof(Image), typeof(Button)).GetComponent<Button>();
			avatar.SendGiftBtn.onClick.AddListener(avatar.SendGiftToChosenFriend);
			avatar.CoinsObject = Add("Friend" + i + "Coins", icon.transform);
			panel.UserIcons.Add(icon);
		}
		Add("InviteFriendsButton", panelObject.transform, typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(panel.InviteFriendsClick);
		Add("GiftsButton", panelObject.transform, typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(panel.GiftsClick);
		Add("SendGiftButton", panelObject.transform, typeof(Image), typeof(Button)).GetComponent<Button>().onClick.AddListener(panel.SendGiftClick);
		// Starts SocialPanel with its references filled; the friend icons stay hidden, since each
		// one was deactivated on its own object.
		panelObject.SetActive(true);
	}
}
