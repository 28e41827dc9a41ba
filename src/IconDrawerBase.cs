/*
 * Controls one icon cell on a reel. It shows a static sprite taken from
 * GraphicsDrawerBase.Instance.IconSprites for the current IconId. Animate loads that icon's frames
 * into the AnimationDrawer and sets IsAnimating. Update then waits for the last frame, stops
 * playback and puts the static sprite back.
 */
using UnityEngine;

public class IconDrawerBase : MonoBehaviour
{
    public bool DontCreate;
    public ReelDrawerBase ReelDrawer;
    public int Number;
    public int IconId;
    public bool IsAnimating;
    public bool IsSetFinalIcon;

    public SpriteRenderer SpriteRenderer;
    public AnimationDrawer AnimationDrawer;

    public virtual void Awake()
    {
        SpriteRenderer = gameObject.GetComponent<SpriteRenderer>();
        AnimationDrawer = gameObject.GetComponent<AnimationDrawer>();
    }

    public virtual void Start ()
    {
	
    }

    public virtual void Update()
    {
        // Playback is stopped by setting the framerate to 0 once the frame index reaches the final
        // frame.
        if (IsAnimating && AnimationDrawer.mIndex == AnimationDrawer.frames.Length - 1)
        {
            IsAnimating = false;
            AnimationDrawer.framerate = 0;
            SpriteRenderer.sprite = GraphicsDrawerBase.Instance.IconSprites[IconId];
        }
    }

    public virtual void SetRandomIcon()
    {
        // This first draws from 0 to 12. If that slot has no sprite it redraws from 0 to 9. A draw
        // of 10 is turned into 3.
        var icon = Random.Range(0, 13);     //Рандом иконок
        if (GraphicsDrawerBase.Instance.IconSprites[icon] == null)
        {
            icon = Random.Range(0, 10);
        }
        if (icon == 10)
        {
            icon = 3;
        }
        SetIcon(icon);
    }

    public virtual void SetIcon(int number)
    {
        // An out-of-range id is caught and logged, but IconId has already been changed by then.
        try
        {
            IconId = number;
            SpriteRenderer.sprite = GraphicsDrawerBase.Instance.IconSprites[number];
            // Scale is reset to 1 on x and y, while z is kept.
            transform.localScale = new Vector3(1f, 1f, transform.localScale.z);
        }
        catch (System.Exception)
        {
            DebugConsole.LogError(number);
        }
    }
    
    /// <summary>
    /// This clears only the visuals, hiding the child named "IconFrame" if it exists; IconId is
    /// left unchanged.
    /// </summary>
    public virtual void SetIcon()
    {
        var frame = transform.Find("IconFrame");
        if (frame != null)
        {
            frame.gameObject.SetActive(false);
        }
        SpriteRenderer.sprite = null;
    }

    public virtual void SetColor(Color color)
    {        
        SpriteRenderer.material.color = color;
    }

    public virtual void Animate(int framerate = 0)
    {
        if (DontCreate)
        {
            return;
        }
        
        var animCount = GraphicsDrawerBase.Instance.SIconAnimations[IconId].SIcon.Length;
        AnimationDrawer.frames = GraphicsDrawerBase.Instance.SIconAnimations[IconId].SIcon;

        if (framerate == 0)
        {
            AnimationDrawer.framerate = GetFramerate(GraphicsDrawerBase.Instance.SIconAnimations[IconId].SIcon.Length);
        }
        else
        {
            AnimationDrawer.framerate = framerate;
        }
        AnimationDrawer.mIndex = 0;
        AnimationDrawer.mUpdate = 0;

        IsAnimating = true;
        AnimationDrawer.Play();
    }

    protected int GetFramerate(int frames)
    {
        // The result is truncated: 12 frames over 2.0 seconds gives 6, while 1 frame over 2.0
        // gives 0.
        return (int)(frames/GraphicsDrawerBase.TimeAnimated);
    }

    public virtual void ClearIcon()
    {
        IsAnimating = false;
        AnimationDrawer.framerate = 0;
        SpriteRenderer.sprite = null;
        // An IconId of -1 makes StopAnimate skip restoring the sprite.
        IconId = -1;
    }

    public virtual void StopAnimate()
    {
        AnimationDrawer.mIndex = 0;
        AnimationDrawer.mUpdate = 0;
        AnimationDrawer.framerate = 0;
        IsAnimating = false;
        try
        {
            if (IconId >= 0)
            {
                SpriteRenderer.sprite = GraphicsDrawerBase.Instance.IconSprites[IconId];
            }
        }
        catch (System.Exception)
        {
            // The exception is logged and then rethrown to the caller.
            Debug.LogError("Index missed!");
            throw;
        }
    }
}
