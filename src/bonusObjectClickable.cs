/*
 * Drives a bonus-round object's NGUI sprite animation as a small state machine. Start parks it on
 * the first win frame at framerate zero, and startGoodAnimation or startBadAnimation set it
 * playing at 12 frames per second. FixedUpdate then watches the shown sprite's name suffix to stop
 * or switch frame sets: currentState goes 1 to 2 on the win path and 3 to 4 to 5 on the lose path.
 * Optionally it also freezes the mummy_move1 and mummy_move2 scene objects.
 */
using UnityEngine;
using DG.Tweening;

public class bonusObjectClickable : MonoBehaviour {
	
	public int gameStage;
	private Camera cam;
	private Camera camEffect;
	public int objectID;
	public Sprite[] uSprites;
	public Sprite[] looseSprites;
	public Sprite[] loopSprites;
	public string iconDirectory;
	public string iconNameWin;
	public string iconNameLoose;
	public bool objectAnimated = true;
	private int currentState;
	public bool loopExtractionNeeded = true;
	public bool additionalForegroundAnimation = true;
	private GameObject go;
	private bool once;
	
	private bool moving = true;
	private bool firstPass = true;
	
	void Start () {
		
		// Framerate 0 holds the first frame until startGoodAnimation or startBadAnimation runs;
		// startGoodAnimation keeps these uSprites frames.
		GetComponent<UI2DSprite> ().sprite2D = uSprites [0];
		GetComponent<UI2DSpriteAnimation> ().frames = uSprites;
		GetComponent<UI2DSpriteAnimation> ().Framerate = 0;
	}
	
	public void startGoodAnimation() {
		if(objectAnimated) {
			GetComponent<UI2DSpriteAnimation> ().Framerate = 12;
			currentState = 1;
		}
	}
	
	public void startBadAnimation() {
		if (objectAnimated) {
			GetComponent<UI2DSpriteAnimation> ().frames = looseSprites;
			GetComponent<UI2DSpriteAnimation> ().Framerate = 12;
			currentState = 3;
		}
	}

	/// <summary>
	/// The checks run in order each step. A name ending in the last frame index stops playback; for
	/// example, 43 frames means a suffix of "42".
	/// </summary>
	void FixedUpdate() {
		
		//FIRST ANIMATION GOOD
		if (GetComponent<UI2DSprite> ().sprite2D.name.EndsWith ((GetComponent<UI2DSpriteAnimation> ().frames.Length - 1).ToString())) {
			GetComponent<UI2DSpriteAnimation> ().Framerate = 0;
			// Because once is never reset, clickable_object4 plays its sound a single time for
			// this object's life.
			if(gameStage == 1 && !once) {
				GameObject.Find("clickable_object4").GetComponent<UIPlaySound>().Play();
				once = true;
			}
		}
		
		//TRANSITION
		if (GetComponent<UI2DSprite> ().sprite2D.name.EndsWith ("72") && currentState == 1) {
			// The frames are swapped without restarting playback, so the animation continues at
			// the current framerate.
			GetComponent<UI2DSpriteAnimation>().frames = loopSprites;
			currentState = 2;
		}
		
		//SECOND ANIMATION BAD
		if (GetComponent<UI2DSprite> ().sprite2D.name.EndsWith ("42") && currentState == 3) {
			GetComponent<UI2DSpriteAnimation> ().Framerate = 0;
			currentState = 4;
		}
		
		if (additionalForegroundAnimation) {
			//ADDITIONAL ANIMATIONS OF FOREGROUND
			if (GameObject.Find ("mummy_move1").GetComponent<UI2DSprite> ().sprite2D.name.EndsWith ("15") && currentState == 4) {
				// This fires only after the lose path has stopped at state 4, and state 5 keeps it
				// from repeating.
				GameObject.Find ("mummy_move1").GetComponent<UI2DSpriteAnimation> ().Framerate = 0;
				GameObject.Find ("mummy_move1").GetComponent<UI2DSprite>().depth = -3;
				currentState = 5;
			}
			
			if (GameObject.Find ("mummy_move2").GetComponent<UI2DSprite> ().sprite2D.name.EndsWith ("16")) {
				GameObject.Find ("mummy_move2").GetComponent<UI2DSpriteAnimation> ().Framerate = 0;
				GameObject.Find ("mummy_move2").GetComponent<UI2DSprite>().depth = -3;
			}
		}			
	}
}
