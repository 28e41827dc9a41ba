/*
 * Each physics step, checks whether the sprite shows the animation's last frame, then stops the
 * animation once and may notify a receiver.
 */
using UnityEngine;

public class UIAnimationStopAtFrame : MonoBehaviour {

	public bool sendMessageOnEnd = false;
	public GameObject messageReceiver;
	public bool stopAtLastFrame = false;
	public string stopAtFrameName = string.Empty;
	public bool alreadystopped = false;

	void FixedUpdate () {
		if(stopAtLastFrame == true && alreadystopped == false) {
			if(GetComponent<UI2DSprite>().sprite2D == null) {
				return;
			}
			// Matches by name suffix: with 8 frames the last index is 7, so a sprite whose name
			// ends in 7 counts as the last frame.
			if(GetComponent<UI2DSprite>().sprite2D.name.EndsWith((GetComponent<UI2DSpriteAnimation>().frames.Length-1).ToString())) {
				GetComponent<UI2DSpriteAnimation>().Framerate = 0;
				if(sendMessageOnEnd == true) {
					messageReceiver.SendMessage("receiveAnimationEnd");
				}
				alreadystopped = true;
			}
		}
	}
}
