/*
 * Attaches a glow to the tile this component sits on and removes it again. Each Show call reuses
 * the glow already held in ActiveGlowStatic or ActiveGlowAnimated, creating one from the default
 * or a passed prefab only when none exists. It then parents the glow to this object and positions,
 * scales and tints it. Hide destroys the held glow, so the next Show builds a new one.
 */
using UnityEngine;
using System.Linq;

public class WinGlow : MonoBehaviour
{
	/// <summary>
	/// A glow object that should be instantiated upon win.
	/// </summary>
	public GameObject GlowStatic;

	/// <summary>
	/// Animation of glow that will be instantiated explicitly for each win.
	/// </summary>
	public GameObject GlowAnimated;

	public Color GlowStaticColor;
	public Color GlowAnimatedColor;

	/// <summary>
	/// Hold the glows currently shown. They stay null until a Show call creates one, and Unity's
	/// overloaded equality treats them as null again once Hide destroys them.
	/// </summary>
	public GameObject ActiveGlowStatic;
	public GameObject ActiveGlowAnimated;

	/// <summary>
	/// Animation object prefab for 3 reel game.
	/// </summary>
	public GameObject GlowAnimated300X300;

	/// <summary>
	/// Animation object prefab for 6 reel game, for the first 3 reel tiles.
	/// </summary>
	public GameObject GlowAnimated300X600Up;

	/// <summary>
	/// Animation object prefab for 6 reel game, for the second 3 reel tiles.
	/// </summary>
	public GameObject GlowAnimated300X600Down;

	/// <summary>
	/// To be defined for each game.
	/// </summary>
	public GameObject GlowAnimated300X900;

	/// <summary>
	/// Static Glow object prefab for 3 reel game.
	/// </summary>
	public GameObject GlowStatic300X300;

	/// <summary>
	/// Static glow prefab for 6 reel game, for the first 3 reel tiles.
	/// </summary>
	public GameObject GlowStatic300X600Up;

	/// <summary>
	/// Static glow prefab for 6 reel game, for the second 3 reel tiles.
	/// </summary>
	public GameObject GlowStatic300X600Down;

	/// <summary>
	/// Static glow prefab for 9 reel games.
	/// </summary>
	public GameObject GlowStatic300X900;

	/// <summary>
	/// Local Y offset at which glows built from the default prefabs are placed on the tile.
	/// </summary>
	public float WinGlowOverrideY;

    // Use this for initialization
    protected virtual void Start()
    {
	
    }
	
    // Update is called once per frame
    protected virtual void Update()
    {
	
    }

	public virtual void ShowGlowStatic(float time = -1)
	{
		// Only one static glow exists per tile, so repeated calls reconfigure the existing
		// instance instead of stacking copies.
		if(ActiveGlowStatic == null)
		{
			ActiveGlowStatic = Instantiate(GlowStatic) as GameObject;
		}
		if(ActiveGlowStatic != null)
		{
			// The sprite comes from the shared GraphicsDrawerBase instance and replaces whatever
			// sprite the prefab carries.
			ActiveGlowStatic.GetComponent<SpriteRenderer>().sprite = GraphicsDrawerBase.Instance.GlowStatic;
			ActiveGlowStatic.transform.parent = transform.gameObject.transform;
			// X is centred on the tile, Y uses WinGlowOverrideY, and Z is offset by -0.02 from the
			// tile.
			ActiveGlowStatic.transform.localPosition = new Vector3(0,WinGlowOverrideY,-0.02f);
			// Scale is copied from the prefab after parenting, so the visible size is the prefab's
			// scale multiplied by this object's world scale.
			ActiveGlowStatic.transform.localScale = GlowStatic.transform.localScale;
			// Reading material gives this renderer its own material instance, so tinting one glow
			// does not recolour others made from the same prefab.
			ActiveGlowStatic.GetComponent<Renderer>().material.color = GlowStaticColor;
		}
	}
	
	public virtual void ShowGlowAnimated(float time = -1)
	{
		if(ActiveGlowAnimated == null)
		{
			ActiveGlowAnimated = Instantiate(GlowAnimated) as GameObject;
		}
		if(ActiveGlowAnimated != null)
		{ 
			// The shared glow animation is copied into an array for this drawer before Play starts
			// it.
			ActiveGlowAnimated.GetComponent<AnimationDrawer>().frames = GraphicsDrawerBase.Instance.GlowAnimation.ToArray();
			ActiveGlowAnimated.transform.parent = transform.gameObject.transform;
			ActiveGlowAnimated.transform.localPosition = new Vector3(0,WinGlowOverrideY,-0.02f);
			ActiveGlowAnimated.transform.localScale = GlowAnimated.transform.localScale;
			ActiveGlowAnimated.GetComponent<Renderer>().material.color = GlowAnimatedColor;
			ActiveGlowAnimated.GetComponent<AnimationDrawer>().Play();
		}
	}
	
	public virtual void HideGlowStatic()
	{
		if(ActiveGlowStatic != null)
		{
			// DestroyImmediate removes the glow within this frame, so a Show right after it finds
			// the field null and builds a fresh glow.
			DestroyImmediate(ActiveGlowStatic);
		}
	}
	
	public virtual void HideGlowAnimated()
	{
		if(ActiveGlowAnimated != null)
		{
			DestroyImmediate(ActiveGlowAnimated);
		}
	}
	
	/// <summary>
	/// Displays Animated Glow, using a custom prefab.
	/// </summary>
	public virtual void ShowGlowAnimated(GameObject prefab)
	{
		if(ActiveGlowAnimated == null)
		{
			// An existing glow is kept even if a different prefab is passed, and only its
			// placement and tint are refreshed.
			ActiveGlowAnimated = Instantiate(prefab) as GameObject;
		}
		
		if(ActiveGlowAnimated != null)
		{ 
			ActiveGlowAnimated.transform.parent = transform.gameObject.transform;
			// The prefab's world position becomes the local offset under this object, so the
			// prefab's own placement sets where the glow sits on the tile.
			ActiveGlowAnimated.transform.localPosition = prefab.transform.position;
			ActiveGlowAnimated.transform.localScale = prefab.transform.localScale;
			ActiveGlowAnimated.GetComponent<Renderer>().material.color = GlowAnimatedColor;
			ActiveGlowAnimated.GetComponent<AnimationDrawer>().Play();
		}
	}
	
	/// <summary>
	/// Displays the static Glow, using a custom prefab.
	/// </summary>
	public virtual void ShowGlowStatic(GameObject prefab)
	{
		if(ActiveGlowStatic == null)
		{
			ActiveGlowStatic = Instantiate(prefab) as GameObject;
		}
		if(ActiveGlowStatic != null)
		{
			ActiveGlowStatic.transform.parent = transform.gameObject.transform;
			ActiveGlowStatic.transform.localPosition = prefab.transform.position;
			ActiveGlowStatic.transform.localScale = prefab.transform.localScale;
			ActiveGlowStatic.GetComponent<Renderer>().material.color = GlowStaticColor;
		}
	}
}
