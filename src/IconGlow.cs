/*
 * Adds two independent glow effects to an icon, and each keeps at most one instance as a child of
 * this object. The animated glow is scaled to 1.1 and is removed 1.9 s later when started via
 * iconGlowAnimated. The static glow is scaled to 1.5, tinted through its UI2DSprite and always
 * removes itself 1.9 s later. Starting either effect destroys its previous instance first. An
 * active IconScaleHack shrinks both to 0.6.
 */
using UnityEngine;

public class IconGlow : MonoBehaviour {

    public GameObject GlowAnimation;
    private GameObject _activeGlowAnimation;

    public GameObject Glow;
    private GameObject _activeGlow;

    private Color32 squareColor;

    public void iconGlowAnimated()
    {
        StartGlowAnimation();
        // Invoke goes by method name, so renaming StopGlowAnimation stops this from finding it.
        Invoke("StopGlowAnimation", 1.9f);
    }

    public void IconSquare()
    {
        // Fixed tint with alpha 168 of 255 for the square highlight.
        squareColor = new Color32(103, 111, 154, (byte) 168);
        StartGlow(gameObject,squareColor);
    }


    #region Animation

    public void StartGlowAnimation()
    {
        if (_activeGlowAnimation != null)
        {
            Destroy(_activeGlowAnimation);
        }
        _activeGlowAnimation = Instantiate(GlowAnimation) as GameObject;
        _activeGlowAnimation.transform.parent = gameObject.transform;
        _activeGlowAnimation.transform.localPosition = new Vector3(0f, 0f, 0f);
        _activeGlowAnimation.transform.localScale = new Vector3(1.1f,1.1f,1f);


        // Overrides the 1.1 scale when an IconScaleHack component is present with hackActive set.
        if (GetComponent<IconScaleHack>() != null && GetComponent<IconScaleHack>().hackActive)
        {
            _activeGlowAnimation.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
        }
    }

    public void StopGlowAnimation()
    {
        if (_activeGlowAnimation != null)
        {
            Destroy(_activeGlowAnimation);
        }
    }

    #endregion

    #region Static

    public void StartGlow(GameObject go, Color color)
    {
        if (_activeGlow != null)
        {
            Destroy(_activeGlow);
        }
        _activeGlow = Instantiate(Glow) as GameObject;
        _activeGlow.transform.parent = gameObject.transform;
        _activeGlow.transform.localPosition = new Vector3(0f, 0f, 0f);
        _activeGlow.transform.localScale = new Vector3(1.5f, 1.5f, 1f);

        if (GetComponent<IconScaleHack>() != null && GetComponent<IconScaleHack>().hackActive)
        {
            _activeGlow.transform.localScale = new Vector3(0.6f, 0.6f, 1f);
        }

        // The Glow prefab must carry a UI2DSprite, or this line throws.
        UI2DSprite iconSprite = _activeGlow.GetComponent<UI2DSprite>();
        iconSprite.color = color;

        // Each call schedules its own StopGlow, and one pending from an earlier call still runs
        // and removes whichever glow is current.
        Invoke("StopGlow", 1.9f);
    }

    public void StopGlow()
    {
        if (_activeGlow != null)
        {
            Destroy(_activeGlow);
        }
    }

    #endregion

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
