/*
 * Runs the card-gamble round. Start records the game state, wires the buttons, requests
 * user/status to show the last four cards, and shows the current win with its x2 and x4. A bet
 * button sends bonus/risk with the bet, and RiscCallback stores the result and calls StartCard.
 * The deal then runs as an iTween chain linked by oncomplete names: table, squeeze, reveal, pause,
 * slide to history, MoveComplete. MoveComplete unlocks the buttons after a win with gambles left;
 * otherwise it takes a screenshot and reloads the slot level, which is also how take-win and back
 * leave.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using SimpleJSON;
using TMPro;
 
 public class RiscController : MonoBehaviour
{
    private Vector3 _standartVector = new Vector3(1f, 1f, 1f);
    private Vector3 _cardInDeckPosition = new Vector3(-5.365f, 2.78f, -1);
    private Vector3 _cardInDeckRotation = new Vector3(0f, 0f, -22.28f);
    private Vector3 _cardOnTablePosition = new Vector3(0f, 0.39f, 0f);
    private Vector3 _cardOnTableScale = new Vector3(1.2f, 1.2f, 1.2f);
    /// <summary>
    /// History slots: index 0 holds the newest card and index 3 the oldest. Each slot has its own
    /// z.
    /// </summary>
    private Vector3[] _cardsOpenedPositions = {new Vector3(6.12f, 1.32f, -4), new Vector3(6.52f, 1.92f, -3), new Vector3(6.9f, 2.55f, -2), new Vector3(7.28f, 3.12f, -1)};
    private Vector3 _cardsOpenedRotation = new Vector3(0f, 0f, 12f);

	public List<GameObject> ObjectsToDestroy;
	public GameObject DarkBG;
	private GameObject _currentCard;
	private string[] _cardsHistory;
	/// <summary>
	/// Sent as the bet parameter: "red", "black", or a suit letter s, h, d or c.
	/// </summary>
	private string _betType;
	private bool _gameWon;
	/// <summary>
	/// Risk balance reported by the server. It drives the three labels and becomes
	/// SpinResult.LastWin on exit if at least one card was dealt.
	/// </summary>
	private int _riscGameMoney;
	private string _cardWon;
	/// <summary>
	/// Cards dealt this session. When it reaches 4, the round ends even after a win.
	/// </summary>
	private int _gambleOnce;

    public AudioClip Deal;
    public AudioClip Flip;
    public AudioClip Discard;
    public AudioSource AudioSource;
	public Button RedButton;
	public Button BlackButton;
	public Button SpadeButton;
	public Button HeartButton;
	public Button DiamondButton;
	public Button ClubButton;
	public Button TakeWinButton;
	public Button BackButton;
	public Sprite BackImage;
	public Sprite SpadeImage;
	public Sprite HeartImage;
	public Sprite DiamondImage;
	public Sprite ClubImage;
	public GameObject[] OpenedCards;
	public TextMeshProUGUI WinLabel;
	public TextMeshProUGUI X2WinLabel;
	public TextMeshProUGUI X4WinLabel;
	public TextMeshProUGUI GambleLeftLabel;
	public GUIAnimationDrawer UpGlow;
	public GUIAnimationDrawer DownGlow1;
	public GUIAnimationDrawer DownGlow2;

	/// <summary>
	/// Every bet handler locks all buttons right after queuing the request, so no second bet goes
	/// out while one is pending. Only MoveComplete unlocks them.
	/// </summary>
	public void RedButtonClick()
	{
		_betType = "red";
		CreateCard();
		LockButtons(false);
	}

	public void BlackButtonClick()
	{
		_betType = "black";
		CreateCard();
		LockButtons(false);
	}

	public void SpadeButtonClick()
	{
		_betType = "s";
		CreateCard();
		LockButtons(false);
	}

	public void HeartButtonCLick()
	{
		_betType = "h";
		CreateCard();
		LockButtons(false);
	}

	public void DiamondButtonClick()
	{
		_betType = "d";
		CreateCard();
		LockButtons(false);
	}

	public void ClubButtonClick()
	{
		_betType = "c";
		CreateCard();
		LockButtons(false);
	}

	public void TakeWinButtonClick()
	{
		ExitSaveWin();
	}

	public void BackButtonClick()
	{
		ExitSaveWin();
	}

	private void Start()
	{
		// The old state must be captured before it is overwritten.
		GameManager.PreviousGameState = GameManager.CurrentGameState;
		GameManager.CurrentGameState = GameState.RiscGame;
		RedButton.onClick.AddListener(RedButtonClick);
		BlackButton.onClick.AddListener(BlackButtonClick);
		SpadeButton.onClick.AddListener(SpadeButtonClick);
		HeartButton.onClick.AddListener(HeartButtonCLick);
		DiamondButton.onClick.AddListener(DiamondButtonClick);
		ClubButton.onClick.AddListener(ClubButtonClick);
		TakeWinButton.onClick.AddListener(TakeWinButtonClick);
		BackButton.onClick.AddListener(BackButtonClick);
		// The response is handled by SetCardsHistory, which fills the four history cards.
		var netRequestEvent = new NetworkRequestEvent(true, "user/status", new string[0]);
		netRequestEvent.ResponceReseived += SetCardsHistory;
		NetworkRequests.GlobalNetQueue.AddEvent(netRequestEvent);
		WinLabel.text = SpinResult.LastWin.ToString(UserData.LocalizationType,
			LocalizationSettings.CurrentLanguage.CultureInfo);
		X2WinLabel.text = (SpinResult.LastWin * 2).ToString(UserData.LocalizationType,
			LocalizationSettings.CurrentLanguage.CultureInfo);
		X4WinLabel.text = (SpinResult.LastWin * 4).ToString(UserData.LocalizationType,
			LocalizationSettings.CurrentLanguage.CultureInfo);
		
		// If the localizer is not ready yet, the label is filled later through its OnStart
		// callback. Assigning OnStart replaces any callback already there.
		if (RiscLocalizer.Instance != null)
		{
			GambleLeftLabel.text = RiscLocalizer.Instance.TextsNode[LocalizationSettings.GetStringLanguage()]["GambleUp"].ToString()
				.Replace("\"", string.Empty).Replace("<N>", 4.ToString(System.Globalization.CultureInfo.InvariantCulture));
		}
		else
		{
			RiscLocalizer.OnStart = () =>
			{
				GambleLeftLabel.text = RiscLocalizer.Instance.TextsNode[LocalizationSettings.GetStringLanguage()]["GambleUp"]
					.ToString().Replace("\"", string.Empty).Replace("<N>", 4.ToString(System.Globalization.CultureInfo.InvariantCulture));
			};
		}

	}

	/// <summary>
	/// Hides each glow once it reaches its last frame. UpdateLabels resets mIndex to 0 so the glow
	/// can play again.
	/// </summary>
	private void Update()
    {
		if (UpGlow.mIndex == (UpGlow.frames.Length - 1))
		{
			UpGlow.Pause();
			UpGlow.gameObject.SetActive(false);
        }

		if (DownGlow1.mIndex == (DownGlow1.frames.Length - 1))
		{
			DownGlow1.Pause();
			DownGlow1.gameObject.SetActive(false);
		}

		if (DownGlow2.mIndex == (DownGlow2.frames.Length - 1))
		{
			DownGlow2.Pause();
			DownGlow2.gameObject.SetActive(false);
		}
	}

	private void LockButtons(bool flag)
	{
		RedButton.interactable = flag;
		BlackButton.interactable = flag;
		SpadeButton.interactable = flag;
		HeartButton.interactable = flag;
		DiamondButton.interactable = flag;
		ClubButton.interactable = flag;
		TakeWinButton.interactable = flag;
		BackButton.interactable = flag;
	}

	//-- Создаем карту --// Нажимается кнопка - подается сигнал бекэнда, бек прислал ответ - карта сделана.
	public void CreateCard()
    {
		// The response goes to RiscCallback.
		var netRequestEvent = new NetworkRequestEvent(true, "bonus/risk", new[] {"bet=" + _betType});
		netRequestEvent.ResponceReseived += RiscCallback;
		NetworkRequests.GlobalNetQueue.AddEvent(netRequestEvent);
    }

	public void StartCard()
	{
		_gambleOnce++;
		// Shows the remaining gambles as 4 minus cards dealt; after the second card, for example,
		// it shows 2.
		GambleLeftLabel.text = RiscLocalizer.Instance.TextsNode[LocalizationSettings.GetStringLanguage()]["GambleUp"].ToString().Replace("\"", string.Empty).Replace("<N>", (4 - _gambleOnce).ToString());
		LockButtons(false);
		// The new card starts face down at the deck position. It is tracked in ObjectsToDestroy.
		GameObject card = new GameObject();
		card.AddComponent<SpriteRenderer>();
		card.GetComponent<SpriteRenderer>().sprite = BackImage;
		card.transform.localPosition = _cardInDeckPosition;
		card.transform.eulerAngles = _cardInDeckRotation;
		card.name = "New card";
		ObjectsToDestroy.Add(card);
		_currentCard = card;
		MoveCardToTable();
    }

    //-- Передвигаем карту на стол-------------------------------------------//
    public void MoveCardToTable()
    {
        // oncomplete names a method that iTween calls on this GameObject, so renaming
        // DownScaleCard, or any later step, silently breaks the chain.
        iTween.MoveTo(_currentCard, iTween.Hash("position", _cardOnTablePosition, "time", 0.3f, "easetype", "linear", "oncomplete", "DownScaleCard", "oncompletetarget", this.gameObject));
        iTween.RotateTo(_currentCard, iTween.Hash("rotation", _standartVector, "time", 0.3f, "easetype", "linear"));
        iTween.ScaleTo(_currentCard, iTween.Hash("scale", _cardOnTableScale, "time", 0.3f, "easetype", "linear"));
        AudioSource.PlayOneShot(Deal, 10.0f);
    }

    //-- Сужаем карту по X --------------------------//
    public void DownScaleCard()
    {
        // Squeezing X to 0 makes the card edge-on, so UpScaleCard can swap in the face sprite
        // unseen before widening it again.
        iTween.ScaleTo(_currentCard, iTween.Hash("scale", new Vector3(0f, 1.2f, 1f), "time", 0.2f, "easetype", "linear", "oncomplete", "UpScaleCard", "oncompletetarget", this.gameObject));
        AudioSource.PlayOneShot(Flip, 10.0f);
    }

    //-- Расширяем карту по X обратно ------------------//
    public void UpScaleCard()
    {
	    UpdateLabels();
		// _cardWon must already be set by RiscCallback, which happens before StartCard.
		SetCard (_currentCard, GetCardTypeByString(_cardWon));
        iTween.ScaleTo(_currentCard, iTween.Hash("scale", _cardOnTableScale, "time", 0.2f, "easetype", "linear", "oncomplete", "UpScaleComplete", "oncompletetarget", this.gameObject));
    }

    //-- По завершению расширения - ждем секунду и переносим на окошки --//
    public void UpScaleComplete()
    {
	    // Waits one second before moving the revealed card into history.
	    var timer = Timer.CreateTimer("Timer");
		timer.AddAction(MoveToOpenedCards, 1);
	    timer.StartTimer();
    }

    //-- Перенос окошек в перед --//
    public void MoveToOpenedCards()
    {
		// The oldest card fades, cards 0 to 2 slide one slot back, and the array shifts. Example:
		// [A,B,C,D] becomes [new,A,B,C].
		iTween.ColorTo(OpenedCards[3].gameObject, new Color(1, 1, 1, 0f), 0.3f);
		for (int i = 0; i < 3; i++)
		{
            iTween.MoveTo(OpenedCards[i].gameObject, _cardsOpenedPositions[i + 1], 0.3f);
		}
		for (int i = 3; i > 0; i--)
		{
			OpenedCards[i] = OpenedCards[i - 1];
		}
		iTween.MoveTo(_currentCard, iTween.Hash("position", _cardsOpenedPositions[0], "time", 0.3f, "easetype", "linear", "oncomplete", "MoveComplete", "oncompletetarget", this.gameObject));
        iTween.RotateTo(_currentCard, iTween.Hash("rotation", _cardsOpenedRotation, "time", 0.3f, "easetype", "linear"));
		iTween.ScaleTo(_currentCard, iTween.Hash("scale", _standartVector, "time", 0.3f, "easetype", "linear"));
		OpenedCards[0] = _currentCard;
		AudioSource.PlayOneShot(Discard, 10.0f);
	}

	public void MoveComplete()
	{
		// The round continues only on a win with fewer than 4 cards dealt. A loss or the fourth
		// card leads to the slot reload.
		if (_gameWon && _gambleOnce != 4)
		{
			LockButtons(true);
		}
		else
		{
			LockButtons(false);
			var timer = Timer.CreateTimer("Timer");
			timer.AddAction(delegate
			{
				ScreenshotCamera.Instance.End = LoadSlot;
				ScreenshotCamera.Instance.TakeScreenshot();
			}, 1);
			timer.StartTimer();
		}
    }

    public void SetCardsHistory(JSONNode n = null)
    {
	    // A null response means the request failed and is handed to the exception handler.
	    if (n == null)
	    {
		    ExceptionsHandler.RiskGameException();
		    return;
	    }

	    // Reads cards 0 to 3 from the status response, so it relies on four entries being present.
	    _cardsHistory = new string[4];
	    for (var i = 0; i < 4; i++)
	    {
		    _cardsHistory[i] = n["data"]["status"]["games"]["risk"]["cards"][i];
		    SetCard(OpenedCards[i], GetCardTypeByString(_cardsHistory[i]));
	    }
    }

    public void RiscCallback(JSONNode n = null)
    {
	    if (n == null)
	    {
		    ExceptionsHandler.RiskGameException();
		    return;
	    }

	    _gameWon = n["data"]["card"]["win"].AsBool;
	    UserData.Balance = n["data"]["user_status"]["balance"].AsInt;
		// After a win, TakeWinButton replaces BackButton; both end in ExitSaveWin.
		if (_gameWon)
		{
			BackButton.gameObject.SetActive(false);
			TakeWinButton.gameObject.SetActive(true);
		}
		_riscGameMoney = n["data"]["user_status"]["games"]["risk"]["balance"].AsInt;
		DebugConsole.LogError("Risk game money: " + _riscGameMoney);
		// Read later by UpScaleCard to pick the face sprite.
		_cardWon = n["data"]["card"]["card"];
	    StartCard();
    }

	public void SetCard(GameObject card, CardType cardType)
	{
		var spriteRenderer = card.GetComponent<SpriteRenderer>();
		switch (cardType)
		{
			case CardType.Back:
                spriteRenderer.sprite = BackImage;
                break;
			case CardType.Club:
				spriteRenderer.sprite = ClubImage;
				break;
			case CardType.Diamond:
				spriteRenderer.sprite = DiamondImage;
				break;
			case CardType.Heart:
				spriteRenderer.sprite = HeartImage;
				break;
			case CardType.Spade:
				spriteRenderer.sprite = SpadeImage;
				break;
			// Unhandled types leave the sprite unchanged.
			default:
				break;
		}
	}

	public CardType GetCardTypeByString(string type)
	{
		// Only the first character decides: a string starting with 'h' gives Heart, and any other
		// first character gives Back. An empty or null string throws.
		switch (type[0])
		{
			case 's':
				return CardType.Spade;
			case 'h':
				return CardType.Heart;
			case 'c':
				return CardType.Club;
			case 'd':
				return CardType.Diamond;
		}

		return CardType.Back;
	}

	public void UpdateLabels()
	{
		// On a win, each label updates 0.3 s after its glow starts, staggered from 0.5 s to 2.2 s.
		// On a loss the labels update at once.
		if (_gameWon)
		{
			var timer = Timer.CreateTimer("Timer");
			timer.AddAction(PlayUpGlow, 0.5f);
			timer.AddAction(UpdateUpLabel, 0.8f);
			timer.AddAction(PlayDownGlow1, 1.2f);
			timer.AddAction(UpdateDownLabel1, 1.5f);
			timer.AddAction(PlayDownGlow2, 1.9f);
			timer.AddAction(UpdateDownLabel2, 2.2f);
			timer.StartTimer();
		}
		else
		{
			UpdateUpLabel();
			UpdateDownLabel1();
			UpdateDownLabel2();
		}

		// Restarts all glows from frame 0. Update hides each one when it finishes.
		UpGlow.mIndex = 0;
		DownGlow1.mIndex = 0;
        DownGlow2.mIndex = 0;
		UpGlow.Play();
		DownGlow1.Play();
		DownGlow2.Play();
	}

	/// <summary>
	/// Clears RiskGameAvailable and sends return=true, then takes a screenshot one second later and
	/// calls LoadSlot.
	/// </summary>
	public void ExitSaveWin()
	{
		UserData.RiskGameAvailable = false;
		ExitGame();
		LockButtons(false);
		var timer = Timer.CreateTimer("Timer");
		timer.AddAction(delegate
		{
			ScreenshotCamera.Instance.End = LoadSlot;
			ScreenshotCamera.Instance.TakeScreenshot();
		}, 1);
		timer.StartTimer();
	}

	public void LoadSlot()
	{
		// With no card dealt, LastWin keeps the original slot win.
		if (_gambleOnce > 0)
		{
			SpinResult.LastWin = _riscGameMoney;
		}
		UserData.RiskGameAvailable = false;
		PreloaderLevelName.LoadFromServerOrCache(UserData.LevelName);
	}

	public void PlayUpGlow()
	{
        UpGlow.gameObject.SetActive(true);
	}

	public void PlayDownGlow1()
	{
        DownGlow1.gameObject.SetActive(true);
    }

	public void PlayDownGlow2()
	{
        DownGlow2.gameObject.SetActive(true);
    }

	public void UpdateUpLabel()
	{
		WinLabel.text = _riscGameMoney.ToString(UserData.LocalizationType,
			LocalizationSettings.CurrentLanguage.CultureInfo);
	}

	public void UpdateDownLabel1()
	{
		X2WinLabel.text = (_riscGameMoney * 2).ToString(UserData.LocalizationType,
			LocalizationSettings.CurrentLanguage.CultureInfo);
	}

	public void UpdateDownLabel2()
	{
		X4WinLabel.text = (_riscGameMoney * 4).ToString(UserData.LocalizationType,
			LocalizationSettings.CurrentLanguage.CultureInfo);
	}

	public void RiskExitGameHandler(JSONNode n)
	{
	}

	public void ExitGame()
	{
		var netRequestEvent = new NetworkRequestEvent(true, "bonus/risk", new[] {"return=true"});
		netRequestEvent.ResponceReseived += RiskExitGameHandler;
		NetworkRequests.GlobalNetQueue.AddEvent(netRequestEvent);
    }
}
