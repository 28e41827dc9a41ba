/*
 * Two components show and hide an animated wild overlay through an IsActive property. Showing
 * activates the object and sets the animator's Play flag and clears Restart; hiding does the
 * reverse and deactivates the object. Both hide themselves in Start. WildDrawer reruns the show on
 * every true assignment. WildCutDrawer reruns it only on a false-to-true change, but hides on
 * every false.
 */
using UnityEngine;
using UnityEngine.UI;

public class WildDrawer : MonoBehaviour
{
    public Animator Animator;
    private bool _isActive;
    public bool IsActive
    {
        get { return _isActive; }
        set
        {
            // The stored flag is written before showing or hiding, so each assignment reruns the
            // visuals even when the value is unchanged.
            _isActive = value;

            if (value)
            {
                ShowFullWild();
            }
            else
            {
                HideFullWild();
            }
        }
    }

    void Start()
    {
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {
        
    }

    void ShowFullWild()
    {
        gameObject.SetActive(true);

        Animator.SetBool("Play", true);
        Animator.SetBool("Restart", false);
    }

    void HideFullWild()
    {
        gameObject.SetActive(false);

        Animator.SetBool("Play", false);
        Animator.SetBool("Restart", true);
    }
}

public class WildCutDrawer : MonoBehaviour
{
    public Animator Animator;
    private bool _isActive;
    public bool IsActive
    {
        get { return _isActive;}
        set
        {
            if (value)
            {
                // Guard: an already active cut wild is not restarted, which keeps its animation
                // from being reset.
                if (!_isActive)
                {
                    ShowCutWild();
                    _isActive = true;
                }
            }
            else
            {
                // Hiding runs on every false assignment, even when already hidden.
                HideCutWild();
                _isActive = false;
            }
        }
    }

    void Start()
    {
        gameObject.SetActive(false);
    }

    // Update is called once per frame
    void Update()
    {

    }

    void ShowCutWild()
    {
        gameObject.SetActive(true);

        Animator.SetBool("Play", true);
        Animator.SetBool("Restart", false);
    }

    void HideCutWild()
    {
        gameObject.SetActive(false);

        Animator.SetBool("Play", false);
        Animator.SetBool("Restart", true);
    }
}
