/*
 * Drives one reel icon, and for the door symbol (id 13) the tap-to-open bonus sequence. When three
 * or more doors land, SetIcon loops an idle animation on each door. A tap opens that door and
 * locks all doors; when the animation ends, BonusWinValue is shown and added to the user's win.
 * The remaining doors then open, the first of them triggers ShowOtherLabels to show BonusWinArray
 * values, and half a second later OnCompleteAllDoorsAnimation closes every door and, one second
 * after that, HideAllLabels fades the labels and clears IsDoorsAnimationPlaying.
 */
using System;
using System.Linq;
using TMPro;
using UnityEngine;

/// <summary>
/// Represents a drawer for icons
/// </summary>
public class ChristmasIconDrawer : IconDrawerBase
{
    public GameObject IconFrame;
    public TextMeshPro WinValue1;
    /// <summary>
    /// Set once this door is tapped; the reveal steps skip doors with this flag, so only the
    /// untapped doors open again and show alternative prizes.
    /// </summary>
    public bool IsPlayed;
    /// <summary>
    /// Enabled by ChristmasSlot's tap event when the bonus starts, and cleared on every door by the
    /// first tap, so only one door can be chosen.
    /// </summary>
    public bool CanSelect;

    public BoxCollider2D Collider;
    public ChristmasGraphicsDrawer ChristmasGraphicsDrawer;

    /// <summary>
    /// Caches the shared drawer as the Christmas type and starts with the collider off, so a door
    /// can't be tapped until the bonus enables it.
    /// </summary>
    public override void Start()
    {
        base.Start();
        ChristmasGraphicsDrawer = GraphicsDrawerBase.Instance as ChristmasGraphicsDrawer;

        Collider = this.gameObject.GetComponent<BoxCollider2D>();
        Collider.enabled = false;
        CanSelect = false;
    }

    public override void SetIcon(int number)
	{
		IconId = number;
		
		SpriteRenderer.sprite = GraphicsDrawerBase.Instance.IconSprites[number];
        this.transform.localScale = new Vector3(1, 1, this.transform.localScale.z);
        // Clears any previous animation, so a reused icon does not keep playing the frames of its
        // old id.
        AnimationDrawer.frames = null;

		// Ids 0, 11 and 12 show the frame overlay; every other id hides it.
		switch (number) {
		case 0: case 11: case 12: IconFrame.SetActive(true);
			break;

		default: IconFrame.SetActive(false); break;
		}
	    // Door icons animate only when the current spin has three or more doors, using frame set
	    // 13 at 19 fps from the first frame.
	    if (number == 13 && this.ChristmasGraphicsDrawer != null && this.ChristmasGraphicsDrawer.DoorsCounter >= 3)
	    {
	        AnimationDrawer.frames = this.ChristmasGraphicsDrawer.SIconAnimations[13].SIcon;
            AnimationDrawer.framerate = 19;
            AnimationDrawer.mIndex = 0;
            AnimationDrawer.Play();
	    }
    }

    /// <summary>
    /// Unity calls this on a click only while the collider is enabled, which the bonus tap event
    /// turns on.
    /// </summary>
    void OnMouseDown()
    {
        if (this.IconId == 13 && this.CanSelect && this.ChristmasGraphicsDrawer.DoorsCounter >= 3 && this.ChristmasGraphicsDrawer != null)
        {
            this.IsPlayed = true;
            this.AnimationDrawer.Pause();
            this.AnimationDrawer.frames = this.ChristmasGraphicsDrawer.OpenDoors;
            this.SpriteRenderer.sprite = this.ChristmasGraphicsDrawer.OpenDoors[0];
            this.AnimationDrawer.framerate = GetFramerate(this.AnimationDrawer.frames.Length);
            this.AnimationDrawer.loop = false;
            // ShowWinLabel unsubscribes itself, so it runs once for this opening.
            this.AnimationDrawer.EndEvent += ShowWinLabel;
            this.AnimationDrawer.Play();
            this.CanSelect = false;
            this.Collider.enabled = false;

            // Locks every door, this one included, and freezes the untapped doors on the first
            // open-door frame until the reveal starts.
            foreach (var door in ChristmasGraphicsDrawer.Doors)
            {
                door.CanSelect = false;
                door.Collider.enabled = false;

                if (!door.IsPlayed)
                {
                    door.AnimationDrawer.Pause();
                    door.AnimationDrawer.frames = null;
                    door.SpriteRenderer.sprite = this.ChristmasGraphicsDrawer.OpenDoors[0];
                }
            }
        }
    }

    void ShowWinLabel()
    {
        this.AnimationDrawer.EndEvent -= ShowWinLabel;
        // The tapped door's prize is added both to this spin's win and to the total win; the 0.5 s
        // fade-in then starts opening the other doors.
        this.WinValue1.text = this.ChristmasGraphicsDrawer.BonusWinValue.ToString();
        UserData.Win += this.ChristmasGraphicsDrawer.BonusWinValue;
        UserData.TotalWin += this.ChristmasGraphicsDrawer.BonusWinValue;
        this.WinValue1.color = this.ChristmasGraphicsDrawer.WinColor;
        VisualEffects.UITextChangeAlpha(this.WinValue1, 0, 1, 0.5f, OnCompleteWinDoorsAnimation);
    }

    void OnCompleteWinDoorsAnimation()
    {
		// Only the first untapped door gets the end handler, so ShowOtherLabels runs once rather
		// than once per opening door.
		bool addedSubscription = false;
        if (ChristmasGraphicsDrawer != null)
        {
            DebugConsole.LogError("Doors count = " + ChristmasGraphicsDrawer.Doors.Count);
            for (int i = 0; i < ChristmasGraphicsDrawer.Doors.Count; i++)
            {
                if (ChristmasGraphicsDrawer.Doors[i] != null)
                {
                    if (!ChristmasGraphicsDrawer.Doors[i].IsPlayed)
                    {
                        ChristmasGraphicsDrawer.Doors[i].AnimationDrawer.Pause();
                        ChristmasGraphicsDrawer.Doors[i].AnimationDrawer.frames = ChristmasGraphicsDrawer.OpenDoors;
                        ChristmasGraphicsDrawer.Doors[i].SpriteRenderer.sprite = ChristmasGraphicsDrawer.OpenDoors[0];
                        ChristmasGraphicsDrawer.Doors[i].AnimationDrawer.framerate = GetFramerate(ChristmasGraphicsDrawer.Doors[i].AnimationDrawer.frames.Length);
                        ChristmasGraphicsDrawer.Doors[i].AnimationDrawer.loop = false;
						if(!addedSubscription)
						{
							ChristmasGraphicsDrawer.Doors[i].AnimationDrawer.EndEvent += this.ShowOtherLabels;
							addedSubscription = true;
						}
                        ChristmasGraphicsDrawer.Doors[i].AnimationDrawer.Play();
                    }
                }
                else
                {
                    DebugConsole.LogError("Number = " + i + " is null!");
                }
            }
        }
        else
        {
            DebugConsole.LogError("Christmas GraphicsDrawer missed!");
        }
    }

    void ShowOtherLabels()
    {
        DebugConsole.LogError("Show other labels");
		bool invoked = false;
        int counter = 0;
        for (int i = 0; i < ChristmasGraphicsDrawer.Doors.Count; i++)
        {
            if (ChristmasGraphicsDrawer.Doors[i] != null)
            {
                // Unsubscribes from every door, because which door carried the handler is not
                // tracked.
                ChristmasGraphicsDrawer.Doors[i].AnimationDrawer.EndEvent -= this.ShowOtherLabels;
                if (!ChristmasGraphicsDrawer.Doors[i].IsPlayed)
                {
                    var curDoors = ChristmasGraphicsDrawer.Doors[i];
                    // counter indexes BonusWinArray only over untapped doors. For example, with
                    // four doors and the second one tapped, doors 0, 2 and 3 show entries 0, 1 and
                    // 2; ChristmasSlot sizes the array DoorsCounter - 1 to match.
                    curDoors.WinValue1.text = ChristmasGraphicsDrawer.BonusWinArray[counter].ToString();
                    curDoors.WinValue1.color = ChristmasGraphicsDrawer.PossibleWinColor;
                    VisualEffects.UITextChangeAlpha(curDoors.WinValue1, 0, 1, 0.5f, null);

					// The reset is scheduled once, 0.5 s later, which matches the length of the
					// label fade-in.
					if(!invoked)
					{
						Invoke("OnCompleteAllDoorsAnimation", 0.5f);
						invoked = true;
					}

                    counter++;
                }
            }
            else
            {
                DebugConsole.LogError("Number = " + i + " is null!");
            }
        }
    }

    void InvokeHideAllLabels()
    {
        Invoke("HideAllLabels", 1f);
    }

    void HideAllLabels()
    {
        for (int i = 0; i < ChristmasGraphicsDrawer.Doors.Count; i++)
        {
            var curDoors = ChristmasGraphicsDrawer.Doors[i];
            VisualEffects.UITextChangeAlpha(curDoors.WinValue1, 1, 0, 0.5f, null);
        }
        // Marks the door sequence as finished once the fade-out has started.
        ChristmasGraphicsDrawer.IsDoorsAnimationPlaying = false;
        DebugConsole.Log("Hide all labels called!");
    }

    void OnCompleteAllDoorsAnimation()
    {
        if (ChristmasGraphicsDrawer != null)
        {
            for (int i = 0; i < ChristmasGraphicsDrawer.Doors.Count; i++)
            {
                var curDoors = ChristmasGraphicsDrawer.Doors[i];
                // Every door, tapped or not, returns to its closed sprite (id 13) with its
                // animation stopped; the labels stay until HideAllLabels.
                curDoors.SpriteRenderer.sprite = GraphicsDrawerBase.Instance.IconSprites[13];
                curDoors.AnimationDrawer.Pause();
                curDoors.AnimationDrawer.frames = null;
            }
            InvokeHideAllLabels();
        }
        else
        {
            DebugConsole.LogError("Christmas GraphicsDrawer missed!");
        }
    }

    public override void SetRandomIcon()
	{
		// The int Range excludes 8, so random fill uses ids 1 to 7 and never the framed ids or the
		// door.
		int num = UnityEngine.Random.Range(1,8);
		SetIcon (num);
	}
}
