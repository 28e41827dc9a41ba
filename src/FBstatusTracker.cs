/*
 * Copies the Facebook SDK login state and static UserData values into five NGUI labels, refreshing
 * them only on every 120th frame.
 */
using UnityEngine;

public class FBstatusTracker : MonoBehaviour {

	public UILabel FBinitstatus;
	public UILabel GuestIDstatus;
	public UILabel AssignedFBidstatus;
	public UILabel CurrentlyusedID;
	public UILabel CurrentFBconnect;

	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {

		if (Time.frameCount % 120 == 0) {

			if (FB.IsLoggedIn) FBinitstatus.text = "true";
			else FBinitstatus.text = "false";

			GuestIDstatus.text = UserData.SavedGuestUid.ToString ();
			AssignedFBidstatus.text = UserData.AssignedFBid.ToString ();
			CurrentlyusedID.text = UserData.Uid.ToString ();
			CurrentFBconnect.text = UserData.FBconnected.ToString ();

			if (UserData.AssignedFBid == UserData.Uid) {
				// This is appended after the flag text is reassigned above, so the note appears
				// once per refresh rather than piling up.
				CurrentFBconnect.text += "\nUsing FB ID, preloader should be skipped";
			}

		}
	
	}
}
