/*
 * Sets up the mobile layout on load: it hides the fullscreen button, turns on every
 * MobileVersionOn object and turns off every WebVersionOn object. GoFullscreen hands the arrows
 * image and both arrow sprites to GameManager.ToggleFullScreen. The mobile button opens the mobile
 * popup.
 */
using UnityEngine.UI;
using UnityEngine;

public class WebUIChanger : MonoBehaviour
{
	public RectTransform TopPanel;

	public float RightAdjust;
	public float LeftAdjust;
	public GameObject FullScreenBtn;
	public GameObject HideSPBtn;

	public Button SlotSpinButton;
	public SpriteState SlotSpinBtnWebSS;

	public Button BoostButton;
	public SpriteState SlotBoostBtnWebSS;
	public GameObject SpinTextWeb;

	public Sprite FullscreenExpand;
	public Sprite FullscreenShrink;

	public UnityEngine.UI.Image FullscreenArrowsImage;

	public GameObject[] WebVersionOn;
	public GameObject[] MobileVersionOn;

	void Awake()
	{
		if (FullScreenBtn != null) {
			FullScreenBtn.SetActive (false);
		}

		foreach (GameObject obj in MobileVersionOn)
			obj.SetActive (true);
		foreach (GameObject obj in WebVersionOn)
			obj.SetActive (false);
	}

	void Update ()
	{
	}

	public void GoFullscreen(UnityEngine.UI.Image arrows) {
		// The image is stored first, so the field always holds the arrows of the last toggle.
		FullscreenArrowsImage = arrows;
		GameManager.ToggleFullScreen(arrows, FullscreenExpand, FullscreenShrink);
	}

	public void MobileButtonClick()
	{
		PopupsManager.ShowMobilePopup();
	}
}
