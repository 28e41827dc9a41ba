/*
 * Base for the popups. On start it scales the optional close button to the shared setting. It also
 * exposes show and hide events, which subclasses raise through OnShowPopup and OnHidePopup.
 */
using UnityEngine;
using System;
using UnityEngine.UI;

public class PopupBase : MonoBehaviour 
{
    public Button CloseButton;
    public event Action ShowPopup;
    public event Action HidePopup;
    
    public virtual void Awake()
    {
        
    }
    
    public virtual void Start()
    {
        // The close button is optional; popups without one skip the scaling.
        if (CloseButton != null)
        {
            CloseButton.gameObject.transform.localScale = PopupsSettings.CloseButtonScale;            
        }
    }

    public virtual void Update()
    {
        
    }

    protected void OnShowPopup()
    {
        // With no subscriber the event is null, so this check avoids invoking it.
        if (ShowPopup != null)
        {
            ShowPopup();
        }
    }

    protected void OnHidePopup()
    {
        if (HidePopup != null)
        {
            HidePopup();
        }
    }
}
