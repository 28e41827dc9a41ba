/*
 * Swaps the sibling AnimationDrawer's frames to one of three sprite sets and plays them at this
 * component's framerate. FarraohStage3 picks the win or loss clip on a click.
 */
using UnityEngine;

public class FarraohStage3Clickable : MonoBehaviour {

	public Sprite[] WinSprites;
	public Sprite[] LooseSprites;
	public Sprite[] LoopSprites;

	public int framerate = 14;

	public void PlayWinAnimation(){
	
		GetComponent<AnimationDrawer> ().frames = WinSprites;
		GetComponent<AnimationDrawer> ().framerate = framerate;
		GetComponent<AnimationDrawer> ().Play ();
	
	}

	public void PlayLooseAnimation(){

		GetComponent<AnimationDrawer> ().frames = LooseSprites;
		GetComponent<AnimationDrawer> ().framerate = framerate;
		GetComponent<AnimationDrawer> ().Play ();
	}

	public void PlayLoop(){
	
		GetComponent<AnimationDrawer> ().frames = LoopSprites;
		GetComponent<AnimationDrawer> ().framerate = framerate;
		// Only the loop clip sets loop; the win and loss clips keep whatever loop value the drawer
		// already has.
		GetComponent<AnimationDrawer> ().loop = true;
		GetComponent<AnimationDrawer> ().Play ();
	
	}

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}
}
