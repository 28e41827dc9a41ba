/*
 * Runs a zombie bonus round: a server reply sets weapon power, zombie count and balance, a timed
 * spin reveals the weapon, and a shot kills zombies and shows the win. Control runs through
 * chained Timer callbacks. onTapRotate reschedules itself every 0.1 s until the spin ends, then
 * schedules the zombie move, spawn and unblock steps. Fire leads through Kill and stopAllParticles
 * to showHint, which either resets the UI for another spin or calls EndGame and then Exit. Each
 * zombie click calls Fire and then SelectItem, so ResultHandler refreshes the round fields after
 * every shot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.SceneManagement;
using TMPro;
using Random = UnityEngine.Random;
using SimpleJSON;
using DG.Tweening;

public class ZombieStage1 : MonoBehaviour
{
	public Sprite[] zombies;
	public ZombieStage1Object[] Objects;
	public Sprite[] weaponStates;
	public Sprite[] weapons;
	public Button buttonShoot;
	public Button chooseWeaponButton;
	public Image currentWeapon;
    public Image[] zombie;
	/// <summary>
	/// Index 0..3 taken from rotates % 4; Fire uses it to pick the particle effect and shoot sound.
	/// </summary>
	private int weaponState;
	/// <summary>
	/// Spin step counter; reset to 0 when a spin ends, so every spin counts from zero.
	/// </summary>
	private int rotates;
	
	private int rotatesMax = 30;
	private int numberWave;
	private int weapon_power;
	private int zombie_count;
	private int balance;
	private int next_step;
    public TextMeshProUGUI Moneysum;
    private List<int> previousBattlefield;
    private List<int> zombieOnLines;
    private int[] ZombieLines;
    public GameObject zombiePrefab;
    public GameObject zombieMain;
    public List<GameObject> zombiesArray; 
    public GameObject[] particles;
    public GameObject currentParticle;
    public GameObject TapText;

    public TextMeshProUGUI Choose;
    public TextMeshProUGUI Multiplier;
    public TextMeshProUGUI TotalWin;
    public GUIAnimationDrawer MultiplierGlow;
    public GUIAnimationDrawer WinningGlow;

    public GameObject DarkBG;

    public AudioClip BackSound;
    public AudioClip rotateSound;
    public AudioClip weaponActivateSound;
    public AudioClip zombieStepSound;
    public AudioClip zombieDieSound;
    public AudioClip WinningSound;
    public AudioClip[] weaponShootSound;

    public GameObject Hint;

    public ZombieStageLocalizer ZombieLocalizer;

    private int _currentNumber;


    public static int CurrentWin;
    public static int CurrentMultiplier;
    public static int AdditionalMultiplier;
    private int _totalWin;

    public bool locked = true;

    private int ToSpawn;

    private bool isEnded = false;
    private bool GameOver = false;

    public GameObject GameOverText;

    /// <summary>
    /// Resets the UI to its pre-spin state, marks the bonus game as the current game state and
    /// requests the first round via SelectItem(0).
    /// </summary>
    void Start()
    {

        Moneysum.gameObject.SetActive(false);

        DarkBG.SetActive(true);

        foreach (GameObject particle in particles)
        {
            particle.SetActive(false);
        }
        TapText.SetActive(true);
        buttonShoot.gameObject.SetActive(true);
        buttonShoot.GetComponentInChildren<CanvasRenderer>().SetAlpha(1f);
        currentWeapon.enabled = false;

        chooseWeaponButton.enabled = true;
        chooseWeaponButton.GetComponentInChildren<CanvasRenderer>().SetAlpha(1f);

        SelectItem(0);

        zombiesArray = new List<GameObject>();
        zombieOnLines = new List<int>();

        currentWeapon.enabled = false;  

        GameManager.PreviousGameState = GameManager.CurrentGameState;
        GameManager.CurrentGameState = GameState.BonusGame;

        // The spawn line stays hidden until SpawnNew runs with next_step 2.
        ZombieBattlefield[0].SetActive(false);

        Hint.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 125, 0);

    }

    public GameObject[] ZombieBattlefield;

    public GameObject[] ZombieTypePrefab;

    /// <summary>
    /// Ignored once a reply has reported the game unavailable; otherwise queues a bonus/index
    /// request whose reply goes to ResultHandler.
    /// </summary>
    public void SelectItem(int number)
    {


        if (isEnded)
        {
            return;
        }
        _currentNumber = number;

        NetworkRequestEvent RequestInit = new NetworkRequestEvent(true, "bonus/index");
        RequestInit.ResponceReseived += ResultHandler;
        NetworkRequests.GlobalNetQueue.AddEvent(RequestInit);
    }

    void ResultHandler(JSONNode result)
    {
        buttonShoot.enabled = true;
        DebugConsole.LogWarning(result);
        
        CurrentWin = result["data"]["win"].AsInt;
        AdditionalMultiplier = result["data"]["additional_multiplier"].AsInt;
        // _totalWin and balance read the same server field; showCurrentWin and EndGame scale
        // balance by the bet.
        _totalWin = result["data"]["user_status"]["games"]["zombie"]["balance"].AsInt;
        CurrentMultiplier = result["data"]["user_status"]["games"]["zombie"]["multiplier"].AsInt;
        weapon_power = result["data"]["weapon_power"].AsInt;
        next_step = result["data"]["user_status"]["games"]["zombie"]["next_step"].AsInt;
        balance = result["data"]["user_status"]["games"]["zombie"]["balance"].AsInt;

        bool available = result["data"]["user_status"]["games"]["zombie"]["available"].AsBool ;


        // The game does not stop here: isEnded blocks further requests, and the next Fire turns it
        // into GameOver, which showHint acts on.
        if (!available)
        {
            isEnded = true;
        }
        locked = false;

        zombie_count = result["data"]["zombie_count"].AsInt;
        ToSpawn = zombie_count;

        // next_step 1 spawns at once; otherwise spawning waits for the timer set at the end of a
        // spin.
        if(next_step == 1)
        {
            SpawnNew();
        }

		initLineZombieWithWeapon();
          
    }

    void BlockButtons()
    {
        foreach(var obj in Objects)
        {
            obj.CanSelect = false;
        }
    }

    /// <summary>
    /// Only objects marked Selected become clickable again.
    /// </summary>
    void UnblockButtons()
    {
        foreach (var obj in Objects)
        {
            if (obj.Selected)
            {
                obj.CanSelect = true;
            }
        }

    }

    private void initLineZombieWithWeapon()
    {
        currentWeapon.gameObject.SetActive(false);
        // The spin ends at rotates = rotatesMax + 1 and shows weapons[rotates % 4], so this length
        // makes it land on the weapon for weapon_power. Power 3 gives 15 + 2 = 17, ends at 18, and
        // 18 % 4 = 2 shows weapons[2]. Power 5 gives 18, ends at 19, index 3. Power 0 gives 15,
        // ends at 16, index 0.
        rotatesMax = 15 + (weapon_power == 5 ? 3 : Math.Max(weapon_power - 1, 0));
        switch (weapon_power)
        {
            case 0:
                currentWeapon.enabled = false;
                break;
            case 1:
                currentWeapon.sprite = weapons[0];

                break;
            case 2:
                currentWeapon.sprite = weapons[1];

                break;
            case 3:
                currentWeapon.sprite = weapons[2];

                break;
            case 5:
                currentWeapon.sprite = weapons[3];

                break;
		}
    }

    public void afterWeaponChoose()
    {
        TapText.SetActive(false);

        DarkBG.SetActive(false);


        buttonShoot.GetComponentInChildren<CanvasRenderer>().SetAlpha(0f);
        ZombieLocalizer.ShowMissionHint();

        Hint.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 1100, 0);
    }

    /// <summary>
    /// Each call advances the spin one step and reschedules itself after 0.1 s until rotates
    /// exceeds rotatesMax. It then shows the weapon, resets rotates and schedules the remaining
    /// steps.
    /// </summary>
    public void onTapRotate()
    {
        if (rotates > rotatesMax)
        {

            currentWeapon.gameObject.SetActive(true);
            buttonShoot.enabled = false;
            currentWeapon.sprite = weapons[rotates % 4];
            currentWeapon.enabled = true;
            changeWeaponState(rotates);
            GetComponent<AudioSource>().PlayOneShot(weaponActivateSound);
            rotates = 0;

            // Delays count from the end of the spin: the hint moves at 1 s, zombies advance at 1.3
            // s, a new wave spawns at 1.5 s and clicks are allowed at 1.6 s. Moving before
            // spawning keeps the new wave on the first line.
            Timer weaponActivate = Timer.CreateTimer("Timer");
            weaponActivate.AddAction(afterWeaponChoose, 1f);
            weaponActivate.StartTimer();


            Timer moveb = Timer.CreateTimer("Timer");
            moveb.AddAction(MoveZombies, 1.3f);
            moveb.StartTimer();

            Timer movea = Timer.CreateTimer("Timer");
            movea.AddAction(SpawnNew, 1.5f);
            movea.StartTimer();

            Timer b = Timer.CreateTimer("Timer");
            b.AddAction(UnblockButtons, 1.6f);
            b.StartTimer();
        }
        else
        {
            BlockButtons();
            TapText.SetActive(false);

            rotates++;
            changeWeaponState(rotates);

            Timer t = Timer.CreateTimer("Timer");
            t.AddAction(onTapRotate, 0.1f);
            t.StartTimer();
                

        }
        chooseWeaponButton.enabled = false;
        chooseWeaponButton.GetComponentInChildren<CanvasRenderer>().SetAlpha(0f);
    }

    /// <summary>
    /// Advances every zombie one line toward the last line; zombies already on the last line stay
    /// there.
    /// </summary>
    public void MoveZombies()
    {
        // Walking from the back means a zombie just moved into line i + 1 is not moved again in
        // the same call.
        for (int i = ZombieBattlefield.Length - 2; i >= 0; i--)
        {
            int lineChildCount = ZombieBattlefield[i].transform.childCount;
            for (var j = 0; j < lineChildCount; j++)
            {
                // GetChild(0) is used each time because reparenting removes the child from line i.
                // x is divided by the next line's scale plus 0.3, so x 300 with scale 1.2 becomes
                // 300 / 1.5 = 200. SetParent with false keeps this local position.
                ZombieBattlefield[i].transform.GetChild(0).transform.localPosition = new Vector2((ZombieBattlefield[i].transform.GetChild(0).transform.localPosition.x / (ZombieBattlefield[i + 1].transform.localScale.x + 0.3f)), ZombieBattlefield[i].transform.GetChild(0).transform.localPosition.y);
                ZombieBattlefield[i].transform.GetChild(0).SetParent(ZombieBattlefield[i + 1].transform, false);
            }
        }

        GetComponent<AudioSource>().PlayOneShot(zombieStepSound);
    }


    public void SpawnNew()
    {
        if(next_step == 2)
        {
            ZombieBattlefield[0].SetActive(true);
        }

        int spawn = ToSpawn;
        for(int i = 0; i < spawn; i++)
        {
            // Integer Random.Range excludes its maximum, so only prefabs 0 and 1 are used, and x
            // falls in -550..549.
            GameObject zombie = Instantiate(ZombieTypePrefab[Random.Range(0, 2)]);
            zombie.transform.SetParent(ZombieBattlefield[0].transform, false);
            zombie.SetActive(true);
            zombie.transform.localPosition = new Vector2(Random.Range(-550, 550), zombie.transform.localPosition.y );
        }
    }


    public void changeWeaponState(int rotateNumber)
    {
        // Cycles through four looks; for example, rotateNumber 18 gives weaponState 2.
        weaponState = rotateNumber % 4;
        buttonShoot.image.sprite = weaponStates[weaponState];
        GetComponent<AudioSource>().PlayOneShot(rotateSound);


    }

    /// <summary>
    /// Runs on a zombie click. Zombies are killed only when weapon_power is above 0. Both branches
    /// reach stopAllParticles, so showHint always follows.
    /// </summary>
    public void Fire()
    {
        BlockButtons();
        
        if (weapon_power > 0)
        {
            particles[weaponState].SetActive(true);
            GetComponent<AudioSource>().PlayOneShot(weaponShootSound[weaponState]);

            Kill(weapon_power);

            showCurrentWin();
        }
        else
        {
            stopAllParticles();
        }

        // isEnded comes from the last reply, so this shot is the final one and showHint will end
        // the game.
        if(isEnded)
        {
            GameOver = true;

        }


    }

    /// <summary>
    /// Calls KillMe on up to toDie zombies, starting from the last line. With toDie 3, two zombies
    /// on the last line and four on the line before, both last-line zombies and the first one
    /// before them are hit.
    /// </summary>
    void Kill(int toDie)
    {
        int weaponPower = toDie;

        for (int i = ZombieBattlefield.Length - 1; i >= 0; i--)
        {
            int lineChildCount = ZombieBattlefield[i].transform.childCount;
            for (var j = 0; j < lineChildCount; j++)
            {
                if(weaponPower > 0)
                {
                    ZombieBattlefield[i].transform.GetChild(j).gameObject.GetComponent<ZombieObject>().KillMe();
                    weaponPower--;
                }
            }
        }


        Timer killTimer = Timer.CreateTimer("Timer");
        killTimer.AddAction(stopAllParticles, 1f);
        killTimer.StartTimer();
    }

    public void showCurrentWin()
    {
        Moneysum.gameObject.SetActive(true);
        // The shown win is weapon_power times the bet, so power 3 with a bet of 100 shows 300. N0
        // adds the current culture's group separators and no decimals.
        int currentWon = weapon_power * UserData.TotalBet;
        Moneysum.text = currentWon.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);

        Moneysum.gameObject.GetComponent<TweenPosition>().enabled = true;
        Moneysum.gameObject.GetComponent<TweenPosition>().PlayForward();

        _totalWin = balance * UserData.TotalBet;
        
        TotalWin.text = _totalWin.ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);

    }

    /// <summary>
    /// Hides the weapon and effects, then runs showHint 1.3 s later.
    /// </summary>
    void stopAllParticles()
    {
        currentWeapon.gameObject.SetActive(false);

        foreach (GameObject particle in particles)
        {
            particle.SetActive(false);
        }
        
        Timer hintTimer = Timer.CreateTimer("Timer");
        hintTimer.AddAction(showHint, 1.3f);
        hintTimer.StartTimer();
    }

    void showHint()
    {
        // GameOver, set by Fire, makes this step end the game instead of preparing another spin.
        if (GameOver)
        {
            EndGame();
            return;
        }
        
        Moneysum.gameObject.SetActive(false);

        TapText.SetActive(true);
        buttonShoot.gameObject.SetActive(true);
        buttonShoot.enabled = true;
        buttonShoot.GetComponentInChildren<CanvasRenderer>().SetAlpha(1f);
        currentWeapon.enabled = false;
        DarkBG.SetActive(true);



        chooseWeaponButton.enabled = true;
        chooseWeaponButton.GetComponentInChildren<CanvasRenderer>().SetAlpha(1f);
        ZombieLocalizer.ShowWeaponHint();

        Hint.GetComponent<RectTransform>().anchoredPosition = new Vector3(0, 125, 0);
    }

    void HideHint()
    {
        Hint.SetActive(false);
    }

    void ShowHint()
    {
        Hint.SetActive(true);
    }

    /// <summary>
    /// Stores the final win as balance times the bet, blocks clicks and leaves the scene after 2.7
    /// s.
    /// </summary>
    void EndGame()
    {
        GameOverText.SetActive(true);
        Hint.SetActive(false);
        UserData.CoinsWonInBonusGame = balance * UserData.TotalBet;
        DarkBG.SetActive(true);
        BlockButtons();
        Timer gameOverTimer = Timer.CreateTimer("Timer");
        gameOverTimer.AddAction(Exit, 2.7f);
        gameOverTimer.StartTimer();
    }

    void Exit()
    {
        PreloaderLevelName.LoadFromServerOrCache("zombie", 0, false, true, false);
    }
}
