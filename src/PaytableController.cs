#region

using UnityEngine;
using UnityEngine.UI;

#endregion

/// <summary>
///     Paytable popup.
/// </summary>
public class PaytableController : PopupBase
{
    #region Public data.

    /// <summary>
    ///     The back game button.
    /// </summary>
    public Button BackGameButton;

    /// <summary>
    ///     The paytable pages.
    /// </summary>
    public GameObject[] Pages;

    public int CurrentPage;

    #endregion

    #region Unity methods.

    /// <summary>
    ///     Called when script is started. Adding listeners.
    /// </summary>
    public override void Start()
    {
        if (BackGameButton != null)
        {
            BackGameButton.onClick.AddListener(Hide);
        }

        base.Start();

        CurrentPage = 0;
    }

    /// <summary>
    ///     Called when script updates.
    /// </summary>
    public override void Update()
    {
    }

    #endregion

    #region Public methods.

    /// <summary>
    ///     Called when LeftArrowButton is clicked.
    /// </summary>
    public void LeftArrowClick()
    {
        Pages[CurrentPage].SetActive(false);
        if (CurrentPage == 0)
        {
            CurrentPage = 2;
        }
        else
        {
            CurrentPage--;
        }

        Pages[CurrentPage].SetActive(true);
    }

    /// <summary>
    ///     Called when RightArrowButton is clicked.
    /// </summary>
    public void RightArrowClick()
    {
        Pages[CurrentPage].SetActive(false);
        if (CurrentPage == 2)
        {
            CurrentPage = 0;
        }
        else
        {
            CurrentPage++;
        }

        Pages[CurrentPage].SetActive(true);
    }

    /// <summary>
    ///     Called when BackGameButton or X button is clicked.
    /// </summary>
    public void BackToGameClick()
    {
        Hide();
    }

    /// <summary>
    ///     Called when CloseButton is clicked.
    /// </summary>
    public void CloseClick()
    {
        Hide();
    }

    /// <summary>
    ///  Shows the popup.
    /// </summary>
    public void Show()
    {
        gameObject.GetComponent<TweenScale>().PlayForward();
    }

    /// <summary>
    ///     Hides the popup and cleaning everything.
    /// </summary>
    public void Hide()
    {
        if (BackGameButton != null)
        {
            BackGameButton.onClick.RemoveListener(Hide);
        }

        EventDelegate eventDelegate = new EventDelegate(() =>
        {
            Destroy(gameObject);
            if (GameManager.CurrentDarkBGCanvas != null)
            {
                GameManager.CurrentDarkBGCanvas.SetActive(false);
            }
        });

        gameObject.GetComponent<TweenScale>().onFinished.Add(eventDelegate);
        gameObject.GetComponent<TweenScale>().PlayReverse();
    }

    #endregion
}
