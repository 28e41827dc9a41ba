/*
 * Checks a reel grid for a near-win pattern and turns the scene's suspense objects and music
 * volume on or off.
 */
using UnityEngine;

public class intrigueController : MonoBehaviour {
	private GameObject IntR4;
	private GameObject IntR5;
	public static bool intrigueStageOneOn;
	public static bool intrigueStageTwoOn;
    /// <summary>
    /// The grid must be at least 4 by 4, because the loops read first indices 0 to 3. For example,
    /// two 12s in rows 0 to 2 return true and set the static stage-one flag. A 12 at index 3 then
    /// also sets stage two.
    /// </summary>
    public bool checkIntrigueCondition(int[,] InData) {
		
		int u = 0;
		int v = 0;
		
		for(int i = 0; i < 3; i++) {
			for(int j = 0; j < 4; j++) {
				if(InData[i, j] == 12) {
					u++;
				}
				if(InData[i, j] == 11) {
					v++;
				}
			}
		}
		
		intrigueStageTwoOn = false;
		for(int j = 0; j < 4; j++) {
			if(InData[3, j] == 12 && u == 2) {
				intrigueStageTwoOn = true;
			}
		}
		
		if(u == 2 || v == 2) {
			DebugConsole.Log("IntrigueON!");
			intrigueStageOneOn = true;
			return true;
		}
		else {
			return false;
		}
	}
	
	public void intrigueEffectOn() {
		// This mutes this object's own AudioSource while the effect plays; a full intigueEffectOff
		// restores the volume to 0.95.
		GetComponent<AudioSource>().volume = 0f;
		DebugConsole.Log("IntrigueEffect ON");
		IntR4.SetActive(true);
		IntR5.SetActive(true);
		if(UserData.SoundOn) {
			IntR5.GetComponent<AudioSource>().Play();
		}
	}
	
	public void intigueEffectOff(bool partial) {
		if (partial) {
			IntR4.SetActive (false);
		} else {
			IntR4.SetActive (false);
			IntR5.SetActive(false);
			GetComponent<AudioSource>().volume = 0.95f;
		}
	}
	
	// Use this for initialization
	void Start () {
		// GameObject.Find only sees active objects, so the lookups must come before
		// intigueEffectOff(false) deactivates them.
		IntR4 = GameObject.Find ("INTRIGUE_R4");
		IntR5 = GameObject.Find ("INTRIGUE_R5");
		intigueEffectOff(false);
	}

	// Update is called once per frame
	void Update () {
	
	}
}
