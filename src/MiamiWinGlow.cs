/*
 * Shows a static or animated win glow over an icon, choosing big or normal art by IsBigGlow. The
 * static glow object is created once, and its sprite is swapped on every call. The animated glow
 * takes its prefab and frames only when it is first created. Both are parented to this object at z
 * -0.02 and tinted with the WinGlow colours, and their art comes from MiamiGraphicsDrawer, which
 * must be assigned before either method runs.
 */
using UnityEngine;

public class MiamiWinGlow : WinGlow
{
    public bool IsBigGlow;
    public MiamiGraphicsDrawer MiamiGraphicsDrawer;
    public GameObject GlowStaticBig;
    public GameObject GlowAnimatedBig;

    public MiamiWinGlow()
    {
    }

    /// <summary>
    /// These empty overrides keep the base Start and Update from running for this glow.
    /// </summary>
    protected override void Start()
    {

    }

    protected override void Update()
    {

    }

    public override void ShowGlowStatic(float time = -1)
    {
        if (ActiveGlowStatic == null)
        {
            ActiveGlowStatic = (GameObject)Instantiate(GlowStatic);
        }
        if (IsBigGlow)
        {
            if (ActiveGlowStatic != null)
            {
                ActiveGlowStatic.GetComponent<SpriteRenderer>().sprite = MiamiGraphicsDrawer.GlowStaticBig;
                ActiveGlowStatic.transform.parent = gameObject.transform;
                // Local y comes from WinGlowOverrideY, and the scale is copied from the GlowStatic
                // prefab even for the big sprite.
                ActiveGlowStatic.transform.localPosition = new Vector3(0, WinGlowOverrideY, -0.02f);
                ActiveGlowStatic.transform.localScale = GlowStatic.transform.localScale;
            }
        }
        else
        {
            if (ActiveGlowStatic != null)
            {
                ActiveGlowStatic.GetComponent<SpriteRenderer>().sprite = MiamiGraphicsDrawer.GlowStatic;
                ActiveGlowStatic.transform.parent = gameObject.transform;
                ActiveGlowStatic.transform.localPosition = new Vector3(0, WinGlowOverrideY, -0.02f);
                ActiveGlowStatic.transform.localScale = GlowStatic.transform.localScale;
            }
        }
        if (ActiveGlowStatic != null)
        {
            ActiveGlowStatic.GetComponent<SpriteRenderer>().color = GlowStaticColor;
        }

        if (time >= 0)
        {

        }
    }

    public override void ShowGlowAnimated(float time = -1)
    {
        // Once ActiveGlowAnimated exists, later calls reuse it whatever IsBigGlow says, so
        // changing the flag afterwards switches neither prefab nor frames.
        if (IsBigGlow)
        {
            if (ActiveGlowAnimated == null)
            {
                ActiveGlowAnimated = (GameObject)Instantiate(GlowAnimatedBig);
                ActiveGlowAnimated.transform.parent = gameObject.transform;
                ActiveGlowAnimated.GetComponent<AnimationDrawer>().frames = MiamiGraphicsDrawer.GlowAnimationBig;
                ActiveGlowAnimated.transform.localScale = GlowAnimatedBig.transform.localScale;
                ActiveGlowAnimated.transform.localPosition = new Vector3(0, 0, -0.02f);
            }
        }
        else
        {
            if (ActiveGlowAnimated == null)
            {
                ActiveGlowAnimated = (GameObject)Instantiate(GlowAnimated);
                ActiveGlowAnimated.transform.parent = gameObject.transform;
                ActiveGlowAnimated.GetComponent<AnimationDrawer>().frames = MiamiGraphicsDrawer.GlowAnimation;
                ActiveGlowAnimated.transform.localScale = GlowAnimated.transform.localScale;
                ActiveGlowAnimated.transform.localPosition = new Vector3(0, 0, -0.02f);
            }
        }
        if (ActiveGlowAnimated != null)
        {
            // Colour and playback are applied on every call, including when the glow is reused.
            ActiveGlowAnimated.GetComponent<Renderer>().material.color = GlowAnimatedColor;
            ActiveGlowAnimated.GetComponent<AnimationDrawer>().Play();
        }
        if (time > 0)
        {
        }
    }
}
