/*
 * Plays a machine sprite clip for a win or a loss through the sibling AnimationDrawer. Update then
 * watches the frame index to run the follow-up. After a win, it switches to the looping clip,
 * shows the music note and calls StageRoot.ShowGirlEndGame. After a loss, it shows the smoke and
 * calls StageRoot's EndGame three seconds later.
 */
using UnityEngine;

public class DinnerBonusGameObject : MonoBehaviour {

	public DinnerBGStage1Root StageRoot;

	public Sprite[] MachineWin;
	public Sprite[] MachineLoose;
	public Sprite[] MachineWinLoop;

	public GameObject Smoke;
	public GameObject MusicNote;

	/// <summary>
	/// Holds the state: 0 before either Load call, 1 while the win clip plays, 2 while the loss
	/// clip plays, and 3 once the follow-up has run, after which Update does nothing.
	/// </summary>
	int _result;

	public void LoadMachineWin(){
		GetComponent<AnimationDrawer> ().loop = true;
		GetComponent<AnimationDrawer> ().frames = MachineWin;
		GetComponent<AnimationDrawer> ().mIndex = 0;
		GetComponent<AnimationDrawer> ().mUpdate = 0;
		GetComponent<AnimationDrawer> ().Play ();

		_result = 1;
	}

	public void LoadMachineLoose(){
		DebugConsole.Log ("loading loose animation");
		GetComponent<AnimationDrawer> ().loop = false;
		GetComponent<AnimationDrawer> ().frames = MachineLoose;
		GetComponent<AnimationDrawer> ().Play ();

		_result = 2;
	}

	void Update(){
		if (_result == 1) {
			// Fires when the last win frame is reached, for example index 9 with 10 sprites.
			if(GetComponent<AnimationDrawer>().mIndex == MachineWin.Length - 1){
				GetComponent<AnimationDrawer> ().frames = MachineWinLoop;
				GetComponent<AnimationDrawer> ().mIndex = 0;
				GetComponent<AnimationDrawer> ().mUpdate = 0;

				MusicNote.SetActive(true);

				_result = 3;

				StageRoot.ShowGirlEndGame();
			}
		}
		
		if (_result == 2) {
			if (GetComponent<AnimationDrawer> ().mIndex == MachineLoose.Length - 1) {
				Smoke.SetActive (true);

				_result = 3;
				StageRoot.Invoke ("EndGame", 3);
			}
		}
	}
}
