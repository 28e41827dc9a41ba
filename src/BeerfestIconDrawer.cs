/*
 * Runs the barrel pick on one grid icon. A tap plays the picked barrel's animation and fades in
 * its win. The unpicked barrels then play, their other values fade in, and after a pause every
 * label fades out. Animation EndEvents, fade callbacks and named Invokes chain these steps in a
 * fixed order across the shared Barrels list.
 */
using UnityEngine;
using TMPro;

public class BeerfestIconDrawer : IconDrawerBase
{
  public GameObject IconFrame;
  public TextMeshPro WinValue1;
  public GameObject TapMe;
  public bool IsPlayed;
  public bool CanSelect;
  public BeerfestGraphicsDrawer BeerfestGraphicsDrawer;
  public BoxCollider2D Collider;
  Sprite _prevSprite;



  public override void Start()
  {
    base.Start();
    // Input stays off until the slot's tap event sets CanSelect and enables the collider on each
    // barrel.
    BeerfestGraphicsDrawer = GraphicsDrawerBase.Instance as BeerfestGraphicsDrawer;
    Collider = gameObject.GetComponent<BoxCollider2D>();
    Collider.enabled = false;
    CanSelect = false;
  }

  void OnMouseDown()
  {
    // Only icon id 13 reacts, and only while selection is open and at least three barrels landed.
    if (IconId == 13 && CanSelect && BeerfestGraphicsDrawer.BarrelsCounter >= 3 && BeerfestGraphicsDrawer != null)
    {
      TapMe.SetActive(false);
      IsPlayed = true;
      CanSelect = false;

      AnimationDrawer.Pause();
      AnimationDrawer.frames = GraphicsDrawerBase.Instance.SIconAnimations[13].SIcon;
      AnimationDrawer.framerate = GetFramerate(AnimationDrawer.frames.Length);
      AnimationDrawer.loop = false;
      AnimationDrawer.EndEvent += ShowWinLabel;
      AnimationDrawer.Play();
      CanSelect = false;
      Collider.enabled = false;
      // The current sprite is kept so that HideAllLabels can restore it.
      _prevSprite = SpriteRenderer.sprite;
      SpriteRenderer.sprite = BeerfestGraphicsDrawer.HighlightedBarrel;



      // Input is closed on every barrel, this one included, so only one pick happens. The same
      // frames are loaded here so that OnCompleteWinDoorsAnimation can play them on the unpicked
      // barrels.
      foreach (BeerfestIconDrawer icon in BeerfestGraphicsDrawer.Barrels)
      {
        icon.CanSelect = false;
        icon.Collider.enabled = false;
        icon.TapMe.SetActive(false);
        icon.AnimationDrawer.frames = GraphicsDrawerBase.Instance.SIconAnimations[13].SIcon;

      }
    }
  }

  void OnMouseEnter()
  {
  } 
  
  void OnMouseExit()
  {
  }


  void ShowWinLabel()
  {
    // Unsubscribing first makes this run once per animation end.
    AnimationDrawer.EndEvent -= ShowWinLabel;
    WinValue1.text = BeerfestGraphicsDrawer.BonusWinValue.ToString();
    UserData.Win += BeerfestGraphicsDrawer.BonusWinValue;
    UserData.TotalWin += BeerfestGraphicsDrawer.BonusWinValue;
    Color color = BeerfestGraphicsDrawer.WinColor;
    color.a = 0f;
    WinValue1.color = color;
    WinValue1.gameObject.SetActive(true);
    // The win is added to both Win and TotalWin, then the label fades from alpha 0 to 1 over 0.5
    // s. The end of the fade starts the reveal of the other barrels.
    VisualEffects.UITextChangeAlpha(WinValue1, 0f, 1f, 0.5f, OnCompleteWinDoorsAnimation);
  }


  void OnCompleteWinDoorsAnimation()
  {
    bool isInvoked = false;
    if (BeerfestGraphicsDrawer != null)
    {
      DebugConsole.LogError("Barrels count = " + BeerfestGraphicsDrawer.Barrels.Count);
      for (int i = 0; i < BeerfestGraphicsDrawer.Barrels.Count; i++)
      {
        if (BeerfestGraphicsDrawer.Barrels[i] != null)
        {
          if(!BeerfestGraphicsDrawer.Barrels[i].IsPlayed)
          {
            BeerfestGraphicsDrawer.Barrels[i].AnimationDrawer.Pause();
            BeerfestGraphicsDrawer.Barrels[i].AnimationDrawer.framerate = GetFramerate(BeerfestGraphicsDrawer.Barrels[i].AnimationDrawer.frames.Length);
            BeerfestGraphicsDrawer.Barrels[i].AnimationDrawer.loop = false;
            // Only the first unpicked barrel gets the handler, so ShowOtherLabels runs once even
            // though several animations end.
            if (!isInvoked)
            {
              BeerfestGraphicsDrawer.Barrels[i].AnimationDrawer.EndEvent += ShowOtherLabels;
              isInvoked = true;
            }
            BeerfestGraphicsDrawer.Barrels[i].AnimationDrawer.Play();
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
      DebugConsole.LogError("Beerfest GraphicsDrawer missed!");
    }
  }

  void ShowOtherLabels()
  {
    DebugConsole.LogError("Show other labels");
    bool isInvoked = false;
    int counter = 0;
    for (int i = 0; i < BeerfestGraphicsDrawer.Barrels.Count; i++)
    {
      if (BeerfestGraphicsDrawer.Barrels[i] != null)
      {
        BeerfestGraphicsDrawer.Barrels[i].AnimationDrawer.EndEvent -= ShowOtherLabels;
        if (!BeerfestGraphicsDrawer.Barrels[i].IsPlayed)
        {
          BeerfestIconDrawer icon = BeerfestGraphicsDrawer.Barrels[i];
          Color color = BeerfestGraphicsDrawer.PossibleWinColor;
          color.a = 0;
          icon.WinValue1.color = color;
          // counter advances only on unpicked barrels, so BonusWinArray (barrel count minus one
          // entries) fills them in list order. With four barrels and the second one picked,
          // barrels 0, 1 and 3 show entries 0, 1 and 2.
          icon.WinValue1.text = BeerfestGraphicsDrawer.BonusWinArray[counter].ToString();
          icon.WinValue1.gameObject.SetActive(true);
          VisualEffects.UITextChangeAlpha(icon.WinValue1, 0f, 1f, 0.5f, null);
          if (!isInvoked)
          {
            // Invoke looks the method up by name, so renaming OnCompleteAllDoorsAnimation breaks
            // this without an error. The 0.5 s delay matches the label fade.
            Invoke("OnCompleteAllDoorsAnimation", 0.5f);
            isInvoked = true;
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
    for (int i = 0; i < BeerfestGraphicsDrawer.Barrels.Count; i++)
    {
      BeerfestIconDrawer icon = BeerfestGraphicsDrawer.Barrels[i];
      // Once its label has faded, each barrel gets this picked drawer's saved _prevSprite.
      VisualEffects.UITextChangeAlpha(icon.WinValue1, 1f, 0f, 0.5f, (() => icon.SpriteRenderer.sprite = _prevSprite));
    }
    BeerfestGraphicsDrawer.IsBarrelAnumationPlaying = false;
    DebugConsole.Log("Hide all labels called!");
  }

  void OnCompleteAllDoorsAnimation()
  {
    

    if (BeerfestGraphicsDrawer != null)
    {
      foreach (BeerfestIconDrawer icon in BeerfestGraphicsDrawer.Barrels)
      {
        // Each barrel goes back to the static sprite for icon 13 and drops its frames.
        icon.SpriteRenderer.sprite = GraphicsDrawerBase.Instance.IconSprites[13];
        icon.AnimationDrawer.Pause();
        icon.AnimationDrawer.frames = null;
      }
      // The labels stay visible one more second before HideAllLabels fades them.
      InvokeHideAllLabels();
    }
    else
    {
      DebugConsole.LogError("Christmas GraphicsDrawer missed!");
    }

  }

  public override void SetRandomIcon()
  {
    // The integer Random.Range excludes the upper bound, so filler icons are ids 1 to 7 and never
    // 13.
    int rndIndex = UnityEngine.Random.Range(1, 8);
    
    SetIcon(rndIndex);
  }
}
