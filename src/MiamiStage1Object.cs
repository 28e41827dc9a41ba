/*
 * Passes a press on this gun to Stage1.HideSelectedGun with its Number, only while it is
 * selectable and not yet selected, then blocks further presses.
 */
using UnityEngine;
using SimpleJSON;

public class MiamiStage1Object : MonoBehaviour {

	public MiamiStage1 Stage1;
	public int Number;
	public bool CanSelect;
	public bool Selected;

	void Start () {
		CanSelect = false;
		Selected = false;
	}

	void Update () {
	}

	void OnPress(bool isDown){
		if (CanSelect && !Selected) {

			if(isDown){
				Stage1.HideSelectedGun(Number);
				CanSelect = false;
			}
			
		}
	}

}
