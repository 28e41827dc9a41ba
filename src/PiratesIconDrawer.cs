/*
 * Icon drawer for cascading icons. Animating an icon also sets IsAnimated, which the reel uses to
 * pick icons for destruction. DestroyIcon fades the sprite, plays a sound and an effect, then
 * removes the object on a timer, and ChangeIconOnWild overlays a wild effect. RealIconId is set by
 * SetIcon and is the id used for sprites and animation frames.
 */
using UnityEngine;



public class PiratesIconDrawer : IconDrawerBase
{
    public bool IsAnimated = false;
    public int RealIconId;
    public GameObject WildAnimationPrefab;
    public GameObject DestroyAnimationPrefab;
    public GameObject CurrentWildAnimation;
    public GameObject CurrentDestroyAnimation;

    /// <summary>
    /// A frame rate of 0 means the rate is derived from the frame count through GetFramerate.
    /// </summary>
    public override void Animate(int framerate = 0)
    {
        AnimationDrawer.frames = GraphicsDrawerBase.Instance.SIconAnimations[RealIconId].SIcon;
        if (framerate == 0)
        {
            AnimationDrawer.framerate = GetFramerate(GraphicsDrawerBase.Instance.SIconAnimations[RealIconId].SIcon.Length);
        }
        else
        {
            AnimationDrawer.framerate = framerate;
        }

        AnimationDrawer.mIndex = 0;
        AnimationDrawer.mUpdate = 0;

        IsAnimating = true;
        AnimationDrawer.Play();
        // GetDestroyedIcons on the reel checks this flag to choose which icons to destroy.
        IsAnimated = true;
    }

    public void DestroyIcon()
    {
        Color color = SpriteRenderer.color;
        color.a = 0f;
        // Alpha fades to 0 over 0.4 s, and the 0.5 s timer below destroys the object just after
        // the fade ends.
        iTween.ColorTo(gameObject, iTween.Hash("color", color, "time", 0.4f));
        
		Timer t = Timer.CreateTimer("Timer");
		t.AddAction(DestroyCallback, 0.5f);
		t.StartTimer();
        
        PiratesGraphicsDrawer gd = GraphicsDrawerBase.Instance.gameObject.GetComponent(typeof(PiratesGraphicsDrawer)) as PiratesGraphicsDrawer;

        gd.AudioSource.PlayOneShot(gd.BangIcons);

        CurrentDestroyAnimation = (GameObject)Instantiate(DestroyAnimationPrefab);
        CurrentDestroyAnimation.transform.parent = gameObject.transform;
        // The effect is parented to the icon and placed at local z of -1 in front of it.
        CurrentDestroyAnimation.transform.localPosition = new Vector3(0f, 0f, -1f);
    }

    public void ChangeIconOnWild()
    {
        CurrentWildAnimation = (GameObject)Instantiate(WildAnimationPrefab);
        CurrentWildAnimation.transform.parent = gameObject.transform;
        CurrentWildAnimation.transform.localPosition = new Vector3(0f, 0f, -1f);

        Vector3 scale = CurrentWildAnimation.transform.localScale;
        // Only z scale is forced to 1, while x and y keep the scale they got when parented.
        scale.z = 1f;
        CurrentWildAnimation.transform.localScale = scale;
    }

    public void DestroyCallback()
    {
        Destroy(gameObject);
    }

    public override void SetIcon(int number)
    {
        base.SetIcon(number);
        // This copy of the id is what Animate, StopAnimate and Update read.
        RealIconId = IconId;
    }

    public override void StopAnimate()
    {
        AnimationDrawer.mIndex = 0;
        AnimationDrawer.mUpdate = 0f;
        AnimationDrawer.framerate = 0;
        IsAnimating = false;
        try
        {
            // A negative id skips the sprite reset, and an out-of-range id is logged before the
            // exception is rethrown.
            if(RealIconId >= 0)
                                SpriteRenderer.sprite = GraphicsDrawerBase.Instance.IconSprites[RealIconId];
        }
        catch (System.Exception)
        {
            Debug.LogError("Index missed!");
            throw;
        }
    }

    public override void Update()
    {
        if (IsAnimating)
        {
            // On the last frame, the animation stops and the static sprite for RealIconId is
            // restored.
            if (AnimationDrawer.mIndex == AnimationDrawer.frames.Length - 1)
            {
                IsAnimating = false;
                AnimationDrawer.framerate = 0;
                SpriteRenderer.sprite = GraphicsDrawerBase.Instance.IconSprites[RealIconId];
            }
        }
    }
}
