/*
 * Acts as the scene-wide hub for drawing slot reels. Awake stores this component in the static
 * Instance, which icon drawers use to read sprites and timing. Start passes the effect objects to
 * GameManager, finds the line labels and fills every reel with random icons. Callers address an
 * icon by rail and a row number that InvertIconNum maps onto each drawer's Number field, then
 * animate it, make it glow, dim it for intrigue, or show win lines. Coins and stars are switched
 * on and later switched off by a timer callback.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

/// <summary>
/// Wraps a sprite array so the inspector can serialise a list of frame lists, one per icon id.
/// </summary>
[Serializable]
public class MultiDimensionalSprite
{
    [SerializeField]
    public Sprite[] SIcon;
}

public class GraphicsDrawerBase : MonoBehaviour
{
    public const float NormalValue = 2.0f;
    public const float FreeSpinsValue = 1.0f;

    /// <summary>
    /// These are static, so every drawer shares them; TimeAnimated sets glow durations and the
    /// framerate in IconDrawerBase.GetFramerate.
    /// </summary>
    public static float TimeAnimated = NormalValue;
    public static float SpinTime = NormalValue;
    public static float IntrigueTime = 1.5f;

    /// <summary>
    /// Whichever instance ran Awake most recently is the one stored here.
    /// </summary>
    public static GraphicsDrawerBase Instance;

    private void Awake()
    {
        Instance = this;
    }

    public ReelDrawerBase[] ReelDrawers;
    
    /// <summary>
    /// Indexed by IconId; each entry holds the frames for that icon's win animation.
    /// </summary>
    public MultiDimensionalSprite[] SIconAnimations;    //Анимации иконок.

    public Sprite[] IconSprites;

    public SpriteRenderer WinLine;
    public Sprite[] WinLines;
    public GameObject[] WinLinesLabels;

    public Sprite GlowStatic;
    public Sprite[] GlowAnimation;

    public string SlotName;

    public GameObject WinLabelCurrentLine;

	
	public GameObject Coins;
    public GameObject Stars;
    public Animator StarIconAnimation;

    public GameObject FiveInARowAnimation;
    public GameObject BonusGameAnimation;
    public GameObject FreeSpinsAnimation;
    public GameObject BigWinAnimation ;
    public GameObject FreeSpinMachineEffect;

    public GameObject[] LineMultiplier;
	public int[] LineMultiplierValue ;
    public List<int> LineMultiplierValueList = new List<int>();

    public int MaxLines;

    public virtual void Start ()
	{
	    GameManager.CurrentFiveInARowAnimation = FiveInARowAnimation;
        GameManager.CurrentBonusGameAnimation = BonusGameAnimation;
        GameManager.CurrentFreeSpinsAnimation = FreeSpinsAnimation;
        GameManager.CurrentBigWinAnimation = BigWinAnimation;

        // A CurrentSlot of -1 falls back to the SlotName set in the inspector; otherwise the name
        // is read from SlotManager.SlotNames.
        var tSlotName = SlotManager.CurrentSlot == -1 ? SlotName : SlotManager.SlotNames[SlotManager.CurrentSlot];

	    LoadResources(tSlotName);
        if (ReelDrawers.Length > 0)
        {
            LoadRandomIcons();
        }
        else
        {
            DebugConsole.LogError("Reels set is empty!");
        }
	}

    public virtual void Update()
    {

    }
	
    /// <summary>
    /// The base version ignores slotName and only looks up the line number labels.
    /// </summary>
    public virtual void LoadResources(string slotName)
    {
        WinLinesLabels = new GameObject[MaxLines];
        for (var i = 0; i < MaxLines; i++)
        {
            // Label i is the object named "LineNumber" plus (i+1), so index 0 finds LineNumber1; a
            // missing object stays null and later loops skip it.
            WinLinesLabels[i] = GameObject.Find("LineNumber" + (i + 1));
        }
    }

    public virtual void LoadRandomIcons()
    {
        foreach (var reel in ReelDrawers)
        {
            foreach (var iconDrawer in reel.IconDrawers)
            {
                iconDrawer.SetRandomIcon();
                // Drawer Numbers 3, 2 and 1 are stored in PreviousSpin columns 0, 1 and 2, keyed
                // by the reel's Number. Any other Number still gets an icon but is not recorded.
                switch (iconDrawer.Number)
                {
                    case 3:
                        UserData.PreviousSpin[reel.Number, 0] = iconDrawer.IconId;
                        break;
                    case 2:
                        UserData.PreviousSpin[reel.Number, 1] = iconDrawer.IconId;
                        break;
                    case 1:
                        UserData.PreviousSpin[reel.Number, 2] = iconDrawer.IconId;
                        break;
                }
            }
        }
    }

    #region Icons
    /// <summary>
    /// Flips the row order: 1 becomes 3 and 3 becomes 1, while every other value, including 0 or 4,
    /// becomes 2.
    /// </summary>
    public virtual int InvertIconNum(int num)
    {
        if (num == 3)
        {
            return 1;
        }
        if (num == 1)
        {
            return 3;
        }
        return 2;
    }

    public virtual void AnimateIcon(int rail, int iconnum)
    {
        foreach (var iconDrawer in ReelDrawers[rail].IconDrawers)
        {
            if (iconDrawer.Number == InvertIconNum(iconnum))
            {
                // A framerate of 0 makes the drawer derive its framerate from the frame count and
                // TimeAnimated.
                iconDrawer.Animate(0);
            }
            
        }
    }

    public virtual void IconAnimatedGlow(int rail, int iconnum)
    {
        foreach (var iconDrawer in ReelDrawers[rail].IconDrawers)
        {
            if (iconDrawer.Number == InvertIconNum(iconnum))
            {
                // Icons without a WinGlow component are skipped without any error.
                if (iconDrawer.GetComponent<WinGlow>() != null)
                {
                    iconDrawer.GetComponent<WinGlow>().ShowGlowAnimated(TimeAnimated);
                }
            }

        }
    }
    public virtual void IconStaticGlow(int rail, int iconnum)
    {
        foreach (var iconDrawer in ReelDrawers[rail].IconDrawers)
        {
            if (iconDrawer.Number == InvertIconNum(iconnum))
            {
                if (iconDrawer.GetComponent<WinGlow>() != null)
                {
                    iconDrawer.GetComponent<WinGlow>().ShowGlowStatic(TimeAnimated);
                }
            }

        }
    }

    public virtual int GetIconId(int rail, int iconnum)
    {
        var inum = InvertIconNum(iconnum);
        // The inverted number is used as an array index, not compared with Number, so iconnum 1
        // reads IconDrawers[3].
        return ReelDrawers[rail].IconDrawers[inum].IconId;
    }
       #endregion

    public virtual void SetAllIcons(int[,] allicons)
    {
        for (int n = 0; n < ReelDrawers.Count(); n++)
        {
            // Columns are passed in reverse order, 2, 1 and then 0. allicons needs at least one
            // row per reel drawer.
            ReelDrawers[n].LoadIcons(allicons[n, 2], allicons[n, 1], allicons[n, 0]);
        }
    }

    #region Intrigue
    public virtual void IntrigueShow(int railnum)
    {
        // A missing intrigue object is logged rather than thrown, so the spin continues without
        // it.
        if(ReelDrawers[railnum].IntrigueObject!=null)
        ReelDrawers[railnum].IntrigueObject.SetActive(true);
        else
        {
            DebugConsole.LogError("Intrigue on reel#" +railnum + "  missed!");
        }
    }

    public virtual void IntrigueHide(int railnum)
    {
        if (ReelDrawers[railnum].IntrigueObject != null)
            ReelDrawers[railnum].IntrigueObject.SetActive(false);
        else
        {
            DebugConsole.LogError("Intrigue on reel#" + railnum + "  missed!");
        }
    }
    #endregion

    public virtual bool IsIconsAnimating()
    {
        // This returns on the first animating icon found, and returns false when there are no
        // reels.
        foreach (var reelDrawer in ReelDrawers)
        {
            foreach (var iconDrawer in reelDrawer.IconDrawers)
            {
                if (iconDrawer.IsAnimating)
                {
                    return true;
                }
            }
        }
        return false;
    }

    public virtual bool IsReelsRotating()
    {
        foreach (var reelDrawer in ReelDrawers)
        {
            if (reelDrawer.IsRotating)
            {
                return true;
            }
        }
        return false;
    }

    public virtual void ShowWinLine(int lineNumber)
    {
        DebugConsole.LogWarning("Line number = " + lineNumber);

        // Line numbers at or above 9000 are shifted down by 9000, so 9003 selects WinLines[3].
        if (lineNumber >= 9000)
        {
            lineNumber -= 9000;
        }

        WinLine.sprite = WinLines[lineNumber];

        WinLine.gameObject.SetActive(true);

        // Every label except the winning one is set to translucent black. The loop relies on
        // WinLinesLabels holding MaxLines entries, as LoadResources creates.
        if (WinLinesLabels.Length > 0)
        { 
            for (var i = 0; i < MaxLines; i++ )
            {
                if (i != lineNumber && WinLinesLabels[i] != null)
                {
                    WinLinesLabels[i].GetComponent<Renderer>().material.color = new Color(0f, 0f, 0f, 0.2f);
                }
            }
        }
    }

    public virtual void ShowWinLineAll(int[] lineNumbers)
    {
        for (var i = 0; i < lineNumbers.Length; i++)
        {
            // The offset is removed in place, so the caller's array ends up holding the shifted
            // numbers.
            if (lineNumbers[i] >= 9000)
            {
                lineNumbers[i] -= 9000;
            }

            WinLine.sprite = WinLines[lineNumbers[i]];

            WinLine.gameObject.SetActive(true);

            // Each winning line is cloned from the shared WinLine object and tagged, so
            // HideWinLine(true) can later find and destroy every clone. The tag must exist in the
            // project's tag list.
            var winLineInstance = GameObject.Instantiate(WinLine.gameObject);

            winLineInstance.SetActive(true);

            winLineInstance.tag = "WinLineInstance";

            winLineInstance.gameObject.transform.SetParent(Instance.transform, false);

            if (WinLinesLabels.Length > 0)
            {
                for (var ii = 0; ii < MaxLines; ii++)
                {
                    if (ii != lineNumbers[i] && WinLinesLabels[ii] != null)
                    {
                        if (WinLinesLabels[ii].GetComponent<Renderer>() != null)
                        {
                            WinLinesLabels[ii].GetComponent<Renderer>().material.color = new Color(0f, 0f, 0f, 0.2f);
                        }
                    }
                }
            }
        }
    }

    /// <summary>
    /// This hides the shared line and sets every label back to white. The tagged clones are
    /// destroyed only when clearAllByTag is true.
    /// </summary>
    public virtual void HideWinLine(bool clearAllByTag=false)
    {
        WinLine.gameObject.SetActive(false);

        if (WinLinesLabels.Length > 0)
        {
            for (var i = 0; i < MaxLines; i++)
            {
                if (WinLinesLabels[i] != null)
                {
                    WinLinesLabels[i].GetComponent<Renderer>().material.color = Color.white;
                }
            }
        }

        if (clearAllByTag)
        {
            GameObject[] objectsWithTag = GameObject.FindGameObjectsWithTag("WinLineInstance");
            foreach (GameObject o in objectsWithTag)
            {
                Destroy(o);
            }

        }
    }

    public virtual void ShowIntrigueMarker(int rail, int iconnum)
    {
        foreach (var iconDrawer in ReelDrawers[rail].IconDrawers)
        {
            // The row is shifted by one before inverting, so iconnum 0 matches the drawer whose
            // Number is 3.
            if (iconDrawer.Number == InvertIconNum(iconnum+1))
            {                
                    iconDrawer.SetColor(new Color(0.3f, 0.3f, 0.3f));
                
            }
        }
    }
	
	
    public virtual void ShowIntrigueMarkerNew(int rail)
    {
        var logStr = "Rail = " + rail;
        foreach (var iconDrawer in ReelDrawers[rail].IconDrawers)
        {
            logStr += "   IconId = " + iconDrawer.IconId + "   ";
            // Icons with id 11 or 12 stay at full colour, and every other icon on the rail is
            // dimmed to dark grey.
            if (iconDrawer.IconId != 11 && iconDrawer.IconId != 12)
            {
                iconDrawer.SetColor(new Color(0.3f, 0.3f, 0.3f));
            }
            else
            {
                iconDrawer.SetColor(new Color(1f, 1f, 1f));
            }
        }
    }

    public virtual void HideIntrigueMarker()
    {
        foreach (var reelDrawer in ReelDrawers)
        {
            foreach (var iconDrawer in reelDrawer.IconDrawers)
            {
                iconDrawer.SetColor(new Color(1f, 1f, 1f));
            }
            // Besides restoring the icon colours, this also calls ClearStopReel on each reel.
            reelDrawer.ClearStopReel();
        }
    }

    public void PlayCoins(float time)
    {
        Coins.SetActive(true);
        if (Coins.GetComponent<ParticleSystemController>() != null)
        {
            Coins.GetComponent<ParticleSystemController>().Play();
        }
        // A new timer is created on every call, and it runs StopCoins once time seconds have
        // passed.
        var pTimer = Timer.CreateTimer("Timer");
        pTimer.AddAction(StopCoins, time);
        pTimer.StartTimer();
    }

    public void StopCoins()
    {
        Coins.SetActive(false);
    }

    public void PlayStars(float time)
    {
        Stars.SetActive(true);
        if (StarIconAnimation != null)
        {
            StarIconAnimation.Play("StarIcons");
        }

        // StopStars stops the animator playback as well as hiding the Stars object.
        var pTimer = Timer.CreateTimer("Timer");
        pTimer.AddAction(StopStars, time);
        pTimer.StartTimer();
    }

    public void StopStars()
    {
        if (StarIconAnimation != null)
        {
            StarIconAnimation.StopPlayback();
        }
        Stars.SetActive(false);
    }

    public virtual void ShowReels(bool flag)
    {
        foreach (var reelDrawer in ReelDrawers)
        {
            reelDrawer.gameObject.SetActive(flag);
        }
    }

}
