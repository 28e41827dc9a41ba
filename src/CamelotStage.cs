/*
 * Runs a bonus round in which warriors advance leftward across tagged grid cells and the player
 * clicks a cell to have archers shoot the warriors standing in it. Each round trip starts in
 * NextStep, which queues a server request. ResultHandler reads the win amount and the number of
 * new warriors and updates the win display, then SpawnEnemies advances the existing warriors
 * through WarriorStep before spawning new ones on free start cells. A click on an occupied cell
 * blocks further clicks and starts the archer and kill coroutines; Disappearing re-enables clicks
 * and calls NextStep again.
 */
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using DG.Tweening;
using UnityEngine.UI;
using TMPro;
using SimpleJSON;

public class CamelotStage : MonoBehaviour
{
    public TextMeshProUGUI winTxt;

    /// <summary>
    /// Target cells already claimed during the current WarriorStep, so two warriors are not sent to
    /// the same cell in one step; it is reset at the start of each step.
    /// </summary>
    List<GameObject> busy = new List<GameObject>();

    /// <summary>
    /// Every object tagged "Cell", gathered in Awake and re-sorted by x at each WarriorStep. A cell
    /// holds a warrior when it has more than one child, the other child being its CellBG highlight.
    /// </summary>
    List<GameObject> Cells;

    /// <summary>
    /// Cells where new warriors appear; one counts as free when its only child is its CellBG.
    /// </summary>
    public List<GameObject> startCells;

    Vector3[] Positions;

    public AudioClip bgMusic;
    public AudioClip loseSound;
    public AudioClip winPoint;
    public AudioClip spawn;
    public AudioClip dieOne;
    public AudioClip archerKick;

    /// <summary>
    /// Cleared when a cell with warriors is clicked and set again at the end of Disappearing, so
    /// only one kill sequence accepts input at a time.
    /// </summary>
    private bool canSelect = true;

    private AudioSource _source_music;
    private AudioSource _source_sfx;

    private GameObject lastWarrior;

    public GameObject[] Archers;
    public GameObject ArchBack;
    public GameObject[] Warriors;
    public TextMeshProUGUI warriorWin;

    public GameObject topPanel;
    public GameObject bottomPanel;

    List<Transform> deadWarriors;

    private GameObject isDyingWarrior;

    public Sprite[] DeadWarriors;
    public Sprite ArcherSprite;

    public Camera camera;

    private bool isMoving;

    private bool spawned;

    bool isFirstStep = true;

    int _numberOfAlive;
    int _SpawnedWarriors;
    int _totalWoncoins;

    bool isDisappered;

    bool exit;
    int kk = 0;

    int anim = 0;

    /// <summary>
    /// Local position each arrow is reset to before it flies.
    /// </summary>
    Vector3 archStartPos = new Vector3(2.57f, 1.57f);

    float zMaxRotate = -15f;

    float archAdditiveDelay = 1f;

    int stepsToEnd = 15;

    bool eventAdded;

    private bool hasMoved;

    Transform movingWar;

    Vector3 target;

    /// <summary>
    /// Win multiplier from the last response, multiplied by UserData.TotalBet for display.
    /// </summary>
    private float currentWin;


    /// <summary>
    /// Decrements stepsToEnd, which is only logged here, then either asks the server for the next
    /// step or ends the game when exit is set.
    /// </summary>
    private void NextStep()
    {
        stepsToEnd--;

        Debug.LogError(stepsToEnd + " " + exit);
        if (!exit)
        {
            SendRequest();
        }
        else
            EndGame();
    }

    private bool once;

    /// <summary>
    /// Shows the running total and a floating "+amount" over the given text; for a win of 3 and a
    /// total bet of 10 it shows "+30" and moves it up 1.5 units over half a second.
    /// </summary>
    public void UpdateWin(TextMeshProUGUI warriorTxt)
    {
        topPanel.gameObject.SetActive(true);
        _source_sfx.PlayOneShot(winPoint);
        winTxt.text = (_totalWoncoins).ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);

        warriorTxt.text = "+" + (currentWin * UserData.TotalBet).ToString("N0", LocalizationSettings.CurrentLanguage.CultureInfo);
        warriorTxt.transform.DOMoveY(warriorTxt.transform.position.y + 1.5f, 0.5f);
        // Sets the text alpha to 0.5 through a zero-length tween.
        DOTween.ToAlpha(() => warriorTxt.color, c => warriorTxt.color = c, 0.5f, 0);
    }

    /// <summary>
    /// Resize runs before anything reads Archers, because on phones it removes one archer from the
    /// array.
    /// </summary>
    private void Awake()
    {
        if (PlatformHelper.Phone())
        {
            topPanel.gameObject.SetActive(false);
        }
        Resize();
        _source_music = gameObject.AddComponent<AudioSource>();
        _source_sfx = gameObject.AddComponent<AudioSource>();
        _source_music.clip = bgMusic;
        _source_music.loop = true;
        _source_music.Play();
        winTxt.text = "0";
        Cells = GameObject.FindGameObjectsWithTag("Cell").Select(p => p.gameObject).ToList();
        Debug.LogError("cells count " + Cells.Count);
    }

    /// <summary>
    /// Adds the round total to UserData.CoinsWonInBonusGame and plays the lose sound on every call;
    /// only the first call starts a one-second timer that takes a screenshot and loads the
    /// "camelot" level when the screenshot ends.
    /// </summary>
    public void EndGame()
    {
        UserData.CoinsWonInBonusGame += _totalWoncoins;

        _source_sfx.PlayOneShot(loseSound);
        if (!once)
        {
            DebugConsole.Log("game ended");
            once = true;
            Timer t = Timer.CreateTimer("Timer");
            t.AddAction(() => 
            {
                ScreenshotCamera.Instance.End = () => PreloaderLevelName.LoadFromServerOrCache("camelot", 0, false, false, false);
                ScreenshotCamera.Instance.TakeScreenshot();
            }, 1f);
            t.StartTimer();
        }
    }

    private void Start()
    {
        GameManager.PreviousGameState = GameManager.CurrentGameState;
        GameManager.CurrentGameState = GameState.BonusGame;
        NextStep();
    }

    /// <summary>
    /// Shows the clicked cell's highlight for one second.
    /// </summary>
    IEnumerator CellActive(Transform cell)
    {
        cell.gameObject.SetActive(true);
        yield return new WaitForSeconds(1);
        cell.gameObject.SetActive(false);
    }

    /// <summary>
    /// A press only counts while canSelect is true; a release always clears isMoving.
    /// </summary>
    private void Update()
    {
        Vector3 mousePos = camera.ScreenToWorldPoint(Input.mousePosition);

        if (Input.GetMouseButtonDown(0) && canSelect)
        {
            topPanel.gameObject.SetActive(true);
            bottomPanel.gameObject.SetActive(true);
            OnMouseDown();
        }
        if (Input.GetMouseButtonUp(0))
            OnMouseUp();

    }

    /// <summary>
    /// On phones scales the root "Scale" object by 1.35 and drops the highest archer from both the
    /// array and the scene; otherwise the scale is reset to one.
    /// </summary>
    private void Resize()
    {
        if (PlatformHelper.Phone())
        {

            GameObject.Find("Scale").transform.localScale = Vector3.one * 1.35f;
            var arch = Archers.OrderByDescending(p => p.transform.position.y).ToList()[0];
            var l = Archers.ToList();
            l.Remove(arch);
            Archers = l.ToArray();
            Destroy(arch.gameObject);
        }
        else
            GameObject.Find("Scale").transform.localScale = Vector3.one;
    }

    /// <summary>
    /// Hit-tests the pointer against a 3.6 by 2.4 world-unit box around each cell centre; a cell at
    /// (0, 0) accepts x from -1.8 to 1.8 and y from -1.2 to 1.2. Only cells holding a warrior start
    /// a kill.
    /// </summary>
    void OnMouseDown()
    {
        Vector3 mousePos = camera.ScreenToWorldPoint(Input.mousePosition);

        for (int i = 0; i < Cells.Count; i++)
        {

            if (mousePos.x >= Cells[i].transform.position.x - 1.8f && mousePos.x <= Cells[i].transform.position.x + 1.8f
            && mousePos.y <= Cells[i].transform.position.y + 1.2f && mousePos.y >= Cells[i].transform.position.y - 1.2f)
            {
                if (Cells[i].transform.childCount > 1)
                {
                    _numberOfAlive--;
                    canSelect = false;
                    // ArchRoutine and killWarrior both read deadWarriors, so it has to be set
                    // before they start.
                    deadWarriors = AllChildsForCell(Cells[i].transform);
                    _source_sfx.PlayOneShot(archerKick);
                    StartCoroutine(CellActive(Cells[i].transform.Find("CellBG")));
                    StartCoroutine(ArchRoutine());
                    StartCoroutine(killWarrior());

                }
            }
        }
    }

    void OnMouseUp()
    {
        isMoving = false;
    }


    /// <summary>
    /// Returns an arrow to its start pose so each shot begins from the same place.
    /// </summary>
    void ReverseArchs(GameObject arch)
    {
        arch.transform.localPosition = archStartPos;

        arch.transform.rotation = Quaternion.Euler(new Vector3(0, 0, 0));
    }

    IEnumerator ArchersBack()
    {
        var pos = ArchBack.transform.position;

        int count = Archers[0].gameObject.GetComponent<AnimationDrawer>().frames.Count();

        for (int i = 0; i < count; i++)
        {
            ArchBack.transform.position = pos;
            yield return null;
        }
    }

    /// <summary>
    /// Existing warriors are advanced before new ones are created, so newly spawned warriors stay
    /// put until the next step. The loop stops early when no start cell is free.
    /// </summary>
    void SpawnEnemies(int number)
    {
        _numberOfAlive += number;
        WarriorStep();
        for (int i = 0; i < number; i++)
        {
            GameObject cellObj = startCells.Find(p => p.transform.childCount == 1);
            if (cellObj == null) break;
            Vector3 cell = cellObj.transform.position + new Vector3(0, 0.5f);
            // Picks one of the first three prefabs, places it 4.7 units right of the spot, then
            // tweens it in over 1.25 seconds and resets its animation on arrival. It is parented
            // at once, so the cell counts as occupied while the tween runs.
            GameObject warrior = Instantiate(Warriors[UnityEngine.Random.Range(0, 3)], cell + new Vector3(4.7f, 0), Quaternion.identity) as GameObject;

            warrior.transform.parent = cellObj.transform;
            warrior.GetComponent<AnimationDrawer>().Play();
            warrior.gameObject.GetComponent<SpriteRenderer>().sortingOrder = 10;

            _source_sfx.PlayOneShot(spawn);
            Transform closeWar = warrior.transform;
            warrior.transform.DOMove(cell, 1.25f).OnComplete(() => { closeWar.GetComponent<AnimationDrawer>().Pause(); closeWar.GetComponent<AnimationDrawer>().ResetToBeginning(); }); ;
        }
        spawned = true;
    }

    /// <summary>
    /// Waits one second so the arrows land first, then hides every CellBG highlight. It swaps each
    /// dead warrior's sprite by matching One, Two or Three in its name to the same index in
    /// DeadWarriors.
    /// </summary>
    IEnumerator killWarrior()
    {
        yield return new WaitForSeconds(1);
        _source_sfx.PlayOneShot(dieOne);
        GameObject.FindGameObjectsWithTag("CellBG").ToList().ForEach(p =>
        {
            p.gameObject.SetActive(false);
        });
        foreach (Transform obj in deadWarriors)
        {
            SpriteRenderer warSprite = obj.gameObject.GetComponent<SpriteRenderer>();

            string[] warName = { "One", "Two", "Three" };
            for (int i = 0; i < warName.Length; i++)
            {
                if (obj.name.Contains(warName[i]))
                {
                    warSprite.sprite = DeadWarriors[i];
                }
            }

            // Disappearing reads isDyingWarrior before its first yield, so each warrior gets its
            // own coroutine even though the field is overwritten on the next pass; each of those
            // coroutines ends with NextStep.
            isDyingWarrior = obj.gameObject;
            StartCoroutine(Disappearing());

            for (int i = 0; i < Archers.Length; i++)
            {
                Archers[i].GetComponent<SpriteRenderer>().sprite = ArcherSprite;
            }

        }
    }

    /// <summary>
    /// The colour tween has zero duration, so the wait lasts only as long as tween.Duration()
    /// reports. After it the warrior is hidden and clicking is allowed again.
    /// </summary>
    IEnumerator Disappearing()
    {
        SpriteRenderer warSprite = isDyingWarrior.GetComponent<SpriteRenderer>();

        var tween = warSprite.DOColor(warSprite.color, 0);
        tween.timeScale = 0.01f;

        yield return new WaitForSeconds(tween.Duration());

        warSprite.color = Color.white;
        tween.timeScale = 0;
        isDyingWarrior.gameObject.SetActive(false);
        canSelect = true;
        NextStep();
    }


    /// <summary>
    /// Returns a cell's children except its CellBG, which are the warriors standing on it.
    /// </summary>
    public List<Transform> AllChildsForCell(Transform cell)
    {
        List<Transform> childs = new List<Transform>() { };

        for (int i = 0; i < cell.childCount; i++)
        {
            var child = cell.GetChild(i);
            if (child.gameObject.name != "CellBG")
            {
                childs.Add(child);
            }
        }
        return childs;
    }

    /// <summary>
    /// Finds the nearest unclaimed cell lying at least half the start cell's width to its left. For
    /// a start cell at x 5 with width 3.6, halfX is 1.8, so a cell at x 3 qualifies and one at x 4
    /// does not. Returns false when there is none, leaving toPosition null.
    /// </summary>
    public bool CanMoveNavMesh(BoxCollider startCell, out GameObject toPosition)
    {
        float halfX = startCell.bounds.size.x / 2;
        var availableToMove = Cells.Where(p => 
        {
            Vector3 cr = startCell.transform.position;
            return cr.x - p.transform.position.x >= halfX && busy.IndexOf(p) == -1;
        }).OrderBy(p => Vector3.Distance(p.transform.position, startCell.transform.position));


        toPosition = availableToMove.FirstOrDefault();
        return availableToMove.Count() != 0;



    }

    /// <summary>
    /// Cells are walked from left to right so the leading warriors claim targets first. A warrior
    /// whose cell has no free target on its left has reached the end, which ends the game and stops
    /// the step.
    /// </summary>
    void WarriorStep()
    {
        busy = new List<GameObject>();
        Debug.Log("NUMBER OF ALIVE: " + _numberOfAlive);
        if (_numberOfAlive > 0)
        {
            float delay = 0;

            Cells = Cells.OrderBy(p => p.transform.position.x).ToList();

            for (int i = 0; i < Cells.Count; i++)
            {

                GameObject warriorTargetCell = null;

                var a = CanMoveNavMesh(Cells[i].GetComponent<BoxCollider>(), out warriorTargetCell);


                if (Cells[i].transform.childCount > 1 && a != false)
                {
                    busy.Add(warriorTargetCell);

                    foreach (Transform obj in AllChildsForCell(Cells[i].transform).ToList())
                    {
                        AnimationDrawer animatorDrawer = obj.GetComponent<AnimationDrawer>();
                        // Move time equals one full pass of the walk animation; 12 frames at 24
                        // fps gives 0.5 seconds.
                        delay = animatorDrawer.frames.Count() / (float)animatorDrawer.framerate;


                        // Reparenting waits for the tween, so during this loop childCount still
                        // reflects the positions from before the move.
                        obj.transform.DOMove(warriorTargetCell.transform.position, delay).OnComplete(() => 
                        { 
                            OnWarriorStepComplete(animatorDrawer, warriorTargetCell.transform); 
                        });
                        animatorDrawer.Play();
                    }
                }
                else if (Cells[i].transform.childCount > 1)
                {
                    EndGame();
                    return;
                }
            }
        }
    }

    /// <summary>
    /// Stops the walk animation and makes the target cell the warrior's parent, which is how
    /// occupancy is tracked.
    /// </summary>
    private void OnWarriorStepComplete(AnimationDrawer warrior, Transform newParent)
    {
        warrior.Pause();
        warrior.ResetToBeginning();
        warrior.transform.parent = newParent;

    }

    /// <summary>
    /// Plays the archers' animation for 0.3 s, then sends each archer's "arch" child from its start
    /// pose to the first dead warrior's position over archAdditiveDelay, rotating it to zMaxRotate.
    /// The arrows are hidden 0.2 s before that tween would finish.
    /// </summary>
    IEnumerator ArchRoutine()
    {
        Archers.Select(p => p.GetComponent<AnimationDrawer>()).ToList().ForEach(p => p.Play());
        yield return new WaitForSeconds(0.3f);
        Archers.Select(p => p.GetComponent<AnimationDrawer>()).ToList().ForEach(p => p.Pause());

        for (int i = 0; i < Archers.Length; i++)
        {
            Archers[i].GetComponent<SpriteRenderer>().sprite = ArcherSprite;
        }

        List<Transform> archers = new List<Transform>();

        foreach (Transform arch in Archers.Select(p => p.transform.Find("arch")))
        {
            Vector3 archFinal = deadWarriors[0].transform.position;
            ReverseArchs(arch.gameObject);
            archers.Add(arch);
            arch.gameObject.SetActive(true);

            arch.DOMove(archFinal, archAdditiveDelay);

            arch.DORotate(new Vector3(0, 0, zMaxRotate), archAdditiveDelay);
        }

        yield return new WaitForSeconds(archAdditiveDelay - 0.2f);

        archers.ForEach(p => p.gameObject.SetActive(false));

    }

    /// <summary>
    /// Half a second after a win is shown, hides the warrior's win text and, on phones, the top
    /// panel again.
    /// </summary>
    IEnumerator HidePanels()
    {
        yield return new WaitForSeconds(.5f);
        warriorWin.gameObject.SetActive(false);
        if (PlatformHelper.Phone())
        {
            topPanel.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// A null response ends the game. Otherwise data.new is the number of warriors to spawn and
    /// data.win is the step's multiplier; for a win of 2 and a total bet of 50, the total grows by
    /// 100. The win display only updates for a non-zero win.
    /// </summary>
    void ResultHandler(JSONNode result)
    {
        if (result == null)
        {
            EndGame();
            return;
        }
        Debug.LogError(result);

        _SpawnedWarriors = result["data"]["new"].AsInt;
        _totalWoncoins += result["data"]["win"].AsInt * UserData.TotalBet;

        currentWin = result["data"]["win"].AsFloat;

        if (currentWin != 0)
        {
            UpdateWin(warriorWin);
            StartCoroutine(HidePanels());
        }

        isFirstStep = false;

        SpawnEnemies(_SpawnedWarriors);
    }

    /// <summary>
    /// Queues a "bonus/index" request on the global network queue; its response arrives in
    /// ResultHandler, which continues the step.
    /// </summary>
    void SendRequest()
    {
        Debug.LogError("REQUEST IS SENDING");
        var request = new NetworkRequestEvent(true, "bonus/index", new string[] { });

        request.ResponceReseived += ResultHandler;

        NetworkRequests.GlobalNetQueue.AddEvent(request);
    }
}
