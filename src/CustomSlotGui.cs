/*
 * Singleton component that fits a slot machine's layout to the device at startup and opens the
 * paytable popup. Awake publishes the instance and uses its own GameObject as the body to scale
 * when none is assigned. Start runs after Awake. On iPhone it hides the header and shifts the
 * body, then applies a per-device scale when one is set.
 */
using UnityEngine;
using DG.Tweening;


public class CustomSlotGui : MonoBehaviour {
	public static CustomSlotGui Instance;
	public GameObject PaytablePrefab;

    private void Awake()
    {
        Instance = this;

        if (MachineBodyToScale == null)
        {
            MachineBodyToScale = this.gameObject;
        }
    }

	// Use this for initialization
	void Start () {
		if (UserData.DeviceType == "iPhone")
		{
			SwitchMachine(false);
		}
		// A zero vector means no scale was configured, so the current scale is kept.
		if (UserData.DeviceType == "iPhone" && iPhoneMachineScale != Vector3.zero)
		{
			MachineBodyToScale.transform.localScale = new Vector3(iPhoneMachineScale.x, iPhoneMachineScale.y, iPhoneMachineScale.z);
		}
		if (UserData.DeviceType == UserData.DeviceTypeTablet && iPadMachineScale != Vector3.zero)
		{
			MachineBodyToScale.transform.localScale = new Vector3(iPadMachineScale.x, iPadMachineScale.y, iPadMachineScale.z);
		}
	}

	private void SwitchMachine (bool state=false) 
	{
		if (Instance.MachineHeader!=null && Instance.MachineBodyToScale!=null)
		{
			Instance.MachineHeader.gameObject.SetActive (false);
			// Only the Y coordinate is replaced; X and Z keep their current local values.
			MachineBodyToScale.transform.localPosition = new Vector3 (MachineBodyToScale.transform.localPosition.x, MachineYAdjust, MachineBodyToScale.transform.localPosition.z);
		}
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void PlayTableShowClick()
	{
		if (GameManager.CurrentDarkBGCanvas != null) {
			GameManager.CurrentDarkBGCanvas.SetActive (true);
		}
		if (PaytablePrefab != null) {
			// The popup is parented under the current canvas root and centred before Show is
			// called.
			GameObject paytablePopup = Instantiate (PaytablePrefab);
			paytablePopup.transform.SetParent (GameManager.CurrentCanvasRoot.transform);
			paytablePopup.transform.localPosition = new Vector3 (0f, 0f, 0f);
			paytablePopup.GetComponent<PaytableController>().Show ();
		} else {
			DebugConsole.LogError ("Paytable prefab missed!");
		}
	}
	
	public GameObject MachineHeader;
	public GameObject MachineBodyToScale;
	public Vector3 iPadMachineScale;
	public Vector3 iPhoneMachineScale;
	public float MachineYAdjust;
}
