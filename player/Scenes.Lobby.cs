// The lobby's own features: the lobby's hourly bonus, offers loader, UI root and texts; the Options, About, language, achievements, rate-us, download and free-slots popups; the daily wheel scene.
using System;
using System.Reflection;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public static partial class Scenes
{
	/// <summary>The values on the daily wheel's 15 sectors (Wheel.SectorAngles: 24 degrees each), as the server stand-in draws them.</summary>
	public static readonly int[] WheelSectors = { 1000, 2000, 3000, 5000, 7500, 10000, 15000, 25000 };

	/// <summary>The x3 wheel's sector values.</summary>
	public static readonly int[] WheelSectorsX3 = { 3000, 6000, 9000, 15000, 22500, 30000, 45000, 75000 };

	static partial void RegisterLobbyScenes()
	{
		Engine.RegisterScene("WheelOfFortune", WheelOfFortune);
		Engine.RegisterScene("wheel_of_fortune", WheelOfFortune);
		// Arrays the Inspector sizes: one label of each repeated text, 15 wheel sectors, 5 streak days, 3 stars and 9 achievements.
		Engine.ArrayLengths["LobbyLocalizer.ComingSoon"] = 1;
		Engine.ArrayLengths["LobbyLocalizer.SendGift"] = 1;
		Engine.ArrayLengths["LobbyLocalizer.Sale"] = 1;
		Engine.ArrayLengths["Wheel.Sectors"] = 15;
		Engine.ArrayLengths["Wheel.Glows"] = 15;
		Engine.ArrayLengths["WheelLocalizer.Spin"] = 1;
		Engine.ArrayLengths["WheelLocalizer.SpinIt"] = 1;
		Engine.ArrayLengths["WheelLocalizer.For"] = 2;
		Engine.ArrayLengths["DailyBonusController.Pointers"] = 1;
		Engine.ArrayLengths["AchievementsListItem.Stars"] = 3;
		Engine.ArrayLengths["AchievementsListLocalizer.Reward"] = 1;
		Engine.ArrayLengths["AchievementsList.WebUpDownScroll"] = 0;
		Engine.RegisterPrefab("PopupsContainer.OptionsPopup", OptionsPopup);
		Engine.RegisterPrefab("PopupsContainer.AboutPopup", go => Components(go, typeof(AboutPopup), typeof(TweenScale)));
		Engine.RegisterPrefab("PopupsContainer.SelectLanguagePopup", go => Components(go, typeof(RectTransform), typeof(SelectLanguagePopup), typeof(SwitchLanguageLocalizer), typeof(TweenScale)));
		Engine.RegisterPrefab("PopupsContainer.RateUsPopup", go => Components(go, typeof(RectTransform), typeof(RateUsPopup), typeof(RateUsLocalizer), typeof(TweenScale)));
		Engine.RegisterPrefab("PopupsContainer.DownloadPopup", go =>
		{
			Components(go, typeof(RectTransform), typeof(DownloadPopup), typeof(DownloadLocalizer), typeof(TweenScale));
			// ShowDownload sets the tile; until then the field holds a sleeping loader, not a live blank lobby.
			GameObject none = Add("NoTile", go.transform, typeof(LobbyLevelLoader));
			none.SetActive(false);
			go.GetComponent<DownloadPopup>().LobbyLevelLoader = none.GetComponent<LobbyLevelLoader>();
		});
		Engine.RegisterPrefab("PopupsContainer.FreeSlotsPopup", go => Components(go, typeof(RectTransform), typeof(FreeSlotsPopup), typeof(FreeSlotsLocalizer), typeof(TweenScale)));
		Engine.RegisterPrefab("PopupsContainer.FreeSlotsEndPopup", go => Components(go, typeof(RectTransform), typeof(FreeSlotsTimeOverPopup), typeof(FreeSlotsEndLocalizer), typeof(TweenScale)));
		// A minimal need-more-gems popup for the paid wheel; the shop group gives it its texts and buttons.
		Engine.RegisterPrefab("PopupsContainer.NeedMoreGems", go => Components(go, typeof(RectTransform), typeof(NeedMoreGems), typeof(NeedMoreGemsLocalizer), typeof(TweenScale)));
		Engine.RegisterPrefab("PopupsContainer.AchievementListPopup", AchievementListPopup);
	}

	static partial void FillLobbyFeatures(Lobby lobby, Transform canvas)
	{
		// The NGUI root that PopupsManager.Show parents the About popup to.
		Add("UI Root", null, typeof(UIRoot));
		canvas.Find("LobbyLocalizer").GetComponent<LobbyLocalizer>().Resources = Data("Lobby.json");
		// The sale tab from the offer's bundle is put on the top panel.
		Add("TopPanel", canvas, typeof(RectTransform)).tag = "TopPanel";
		Add("OffersLoader", null, typeof(OffersLoader));
		TimeBonus bonus = Add("TimeBonus", canvas, typeof(RectTransform), typeof(TimeBonus)).GetComponent<TimeBonus>();
		bonus.Lobby = lobby;
		bonus.TimeRemaining = Label("TimeRemaining", bonus.transform);
		bonus.TimerContainer = Add("TimerContainer", bonus.transform, typeof(RectTransform));
		bonus.CollectNow = Button("CollectNow", bonus.transform, bonus, "CollectBonusClick");
		bonus.CoinsCollectedAddition = Label("CoinsCollectedAddition", bonus.transform).gameObject;
		Button("DailyBonusButton", canvas, lobby, "DailyBonusClick");
		LobbyGui gui = lobby.GetComponent<LobbyGui>();
		Button("OptionsButton", canvas, gui, "LobbyOptionsClick");
		Button("AchievementsButton", canvas, gui, "LobbyAchivClick");
		Button("LanguageButton", canvas, gui, "SwitchLanguage");
	}

	/// <summary>The Options popup: login buttons with their labels as children, the sound / music / push toggles and the About, terms, privacy, support, share, rate-us and restore buttons.</summary>
	private static void OptionsPopup(GameObject go)
	{
		Components(go, typeof(RectTransform), typeof(OptionsGui), typeof(OptionsLocalizer), typeof(TweenScale));
		OptionsGui options = go.GetComponent<OptionsGui>();
		Transform t = go.transform;
		options.MyID = Label("MyID", t);
		options.FacebookButton = Add("FacebookButton", t, typeof(Image), typeof(Button));
		Add("FacebookIcon", options.FacebookButton.transform, typeof(Image));
		Label("FacebookLabel", options.FacebookButton.transform);
		options.GuestButton = Add("GuestButton", t, typeof(Image), typeof(Button));
		Label("GuestLabel", options.GuestButton.transform);
		options.LeftButtonsContainer = Add("LeftButtonsContainer", t, typeof(UIGrid));
		options.RightButtonsContainer = Add("RightButtonsContainer", t, typeof(UIGrid));
		options.GCButtonContainer = Add("GCButtonContainer", options.LeftButtonsContainer.transform);
		options.GCButton = Add("GCButton", options.GCButtonContainer.transform, typeof(Image), typeof(Button));
		Label("GCLabel", options.GCButton.transform);
		options.LanguageSwitchButton = Button("LanguageSwitchButton", t, options, "SwitchLanguage");
		options.OnBtn = Add("SoundOn", t);
		options.OffBtn = Add("SoundOff", t);
		options.RateUsBtn = Button("RateUsButton", options.RightButtonsContainer.transform, options, "rateUsButtonClick");
		options.MobileVersionOn = new GameObject[0];
		options.WebVersionOn = new GameObject[0];
		Button("SoundToggle", t, options, "SoundToggleClick");
		// NGUI checkboxes start as the settings' defaults (music on, push off).
		GameObject music = Add("MusicToggle", t, typeof(UIToggle));
		music.GetComponent<UIToggle>().value = true;
		Wire(music, options, "musicToggleClick");
		Wire(Add("PushToggle", t, typeof(UIToggle)), options, "pushToggleClick");
		Button("AboutButton", t, options, "AboutClick");
		Button("TermsButton", t, options, "TermsButtonClick");
		Button("PrivacyButton", t, options, "PrivacyButtonClick");
		Button("SupportButton", t, options, "supportButtonClick");
		Button("SmsButton", t, options, "smsButtonClick");
		Button("EmailButton", t, options, "emailButtonClick");
		Button("TwitterButton", t, options, "twitterButtonClick");
		Button("RestoreButton", t, options, "RestorePurchases");
		options.CloseButton = Button("CloseButton", t, options, "closeButtonClick").GetComponent<Button>();
	}

	/// <summary>The achievements list: one item per achievement type, each with its three stars, labels and progress bar.</summary>
	private static void AchievementListPopup(GameObject go)
	{
		Components(go, typeof(RectTransform), typeof(AchievementsList), typeof(AchievementsListLocalizer));
		AchievementsList list = go.GetComponent<AchievementsList>();
		list.AchievementsItems = new AchievementsListItem[9];
		for (int i = 0; i < list.AchievementsItems.Length; i++)
		{
			Transform item = Add("Achievement" + (i + 1), go.transform, typeof(RectTransform), typeof(AchievementsListItem)).transform;
			AchievementsListItem entry = item.GetComponent<AchievementsListItem>();
			entry.AchievementName = Label("Name" + (i + 1), item);
			entry.AchievementDescription = Label("Description" + (i + 1), item);
			entry.ProgressBarValue = Label("Progress" + (i + 1), item);
			entry.RewardsLabel = Label("Reward" + (i + 1), item);
			list.AchievementsItems[i] = entry;
		}
		Button("CloseButton", go.transform, list, "Hide");
	}

	/// <summary>The daily wheel: the free wheel, the single and x3 paid wheels, each on its own background, the win and streak panels.</summary>
	private static void WheelOfFortune()
	{
		Common();
		Transform canvas = GameObject.Find("Canvas").transform;
		GameObject root = Add("DailyBonus", canvas, typeof(RectTransform), typeof(AudioSource), typeof(DailyBonusController));
		DailyBonusController daily = root.GetComponent<DailyBonusController>();
		daily.WheelBG = Add("WheelBG", root.transform, typeof(RectTransform));
		daily.PaidWheelBG = Add("PaidWheelBG", root.transform, typeof(RectTransform));
		daily.PaidWheelBGX3 = Add("PaidWheelBGX3", root.transform, typeof(RectTransform));
		daily.Wheel = MakeWheel("Wheel", daily.WheelBG.transform, WheelSectors, daily, "SpinButtonClick");
		daily.PaidWheel = MakeWheel("PaidWheel", daily.PaidWheelBG.transform, WheelSectors, daily, "PaidSpinButtonClick");
		daily.PaidWheelX3 = MakeWheel("PaidWheelX3", daily.PaidWheelBGX3.transform, WheelSectorsX3, daily, "Paidx3SpinButtonClick");
		daily.CurrentWheel = daily.Wheel;
		daily.PaidWheelBG.SetActive(false);
		daily.PaidWheelBGX3.SetActive(false);
		daily.CloseButton = Button("CloseButton", root.transform, daily, "CloseButtonClick");
		daily.CollectButton = Button("CollectButton", root.transform, daily, "CollectButtonClick").GetComponent<Button>();
		daily.CollectButton.gameObject.SetActive(false);
		daily.SelectPaidWheelSpinButton = Button("SelectPaidWheelButton", root.transform, daily, "SelectPaidWheelSpinButtonClick").GetComponent<Button>();
		daily.WinPanel = Add("WinPanel", root.transform, typeof(RectTransform));
		daily.DailyBonusPanel = Add("DailyBonusPanel", root.transform, typeof(RectTransform));
		daily.Days = new Image[5];
		daily.Strips = new GameObject[5];
		WheelLocalizer localizer = Add("WheelLocalizer", root.transform, typeof(WheelLocalizer)).GetComponent<WheelLocalizer>();
		localizer.Resources = Data("Wheel.json");
		localizer.Day = new TextMeshProUGUI[5];
		for (int i = 0; i < 5; i++)
		{
			Transform day = Add("Day" + (i + 1), daily.DailyBonusPanel.transform, typeof(Image)).transform;
			daily.Days[i] = day.GetComponent<Image>();
			daily.Strips[i] = Add("Strip" + (i + 1), day, typeof(Image));
			daily.Strips[i].SetActive(false);
			localizer.Day[i] = Label("DayLabel" + (i + 1), day);
		}
	}

	/// <summary>A wheel with a label per sector (the values in turn), its spin button calling the controller.</summary>
	private static Wheel MakeWheel(string name, Transform parent, int[] values, DailyBonusController daily, string spin)
	{
		Wheel wheel = Add(name, parent, typeof(RectTransform), typeof(Wheel)).GetComponent<Wheel>();
		wheel.WheelWinPositions = new TextMeshProUGUI[15];
		for (int i = 0; i < wheel.WheelWinPositions.Length; i++)
		{
			wheel.WheelWinPositions[i] = Label(name + "Sector" + (i + 1), wheel.transform);
			wheel.WheelWinPositions[i].text = values[i % values.Length].ToString();
		}
		wheel.SpinButton = Button(name + "Spin", parent, daily, spin).GetComponent<Button>();
		return wheel;
	}

	private static TextMeshProUGUI Label(string name, Transform parent)
	{
		return Add(name, parent, typeof(RectTransform), typeof(TextMeshProUGUI)).GetComponent<TextMeshProUGUI>();
	}

	/// <summary>A button wired as in the Inspector to a method of the target.</summary>
	private static GameObject Button(string name, Transform parent, MonoBehaviour target, string method)
	{
		GameObject go = Add(name, parent, typeof(RectTransform), typeof(Image), typeof(Button));
		Wire(go, target, method);
		return go;
	}

	private static void Wire(GameObject go, MonoBehaviour target, string method)
	{
		InspectorCall call = go.AddComponent<InspectorCall>();
		call.Target = target;
		call.Method = method;
		call.Argument = go;
	}
}

/// <summary>
/// A click wired in the Inspector (a uGUI button's On Click or an NGUI OnClick / onChange): a tap calls the
/// target's method, passing the wired object when the method takes one. Being serialized, it follows the
/// clone when a prefab is instantiated, as Unity's persistent listeners do.
/// </summary>
public class InspectorCall : MonoBehaviour
{
	public MonoBehaviour Target;
	public string Method;
	public GameObject Argument;

	public void OnClick()
	{
		Button button = GetComponent<Button>();
		if (button != null && !button.interactable)
		{
			return;
		}
		UIToggle toggle = GetComponent<UIToggle>();
		if (toggle != null)
		{
			toggle.value = !toggle.value;
		}
		MethodInfo method = Target.GetType().GetMethod(Method, BindingFlags.Public | BindingFlags.Instance);
		object result = method.Invoke(Target, method.GetParameters().Length == 1 ? new object[] { Argument } : new object[0]);
		if (result is System.Collections.IEnumerator)
		{
			Target.StartCoroutine((System.Collections.IEnumerator)result);
		}
	}
}
