/*
 * Static helpers gray both backdrop sprites behind an overlay and later reset them to white.
 */
using UnityEngine;

public class ScreenEffects : MonoBehaviour
{
	
	public static void tintBGblack()
	{	
		GameObject.Find("MachineBgTexture").GetComponent<UI2DSprite>().color = new Color32(90, 90, 90, 250);
		GameObject.Find("Background_").GetComponent<UI2DSprite>().color = new Color32(90, 90, 90, 250);
					
	}
	
	public static void tintRestoreBG()
	{
	   // White multiplies the texture colors by one, which undoes the gray tint.
	   GameObject.Find("MachineBgTexture").GetComponent<UI2DSprite>().color = Color.white; 	
	   GameObject.Find("Background_").GetComponent<UI2DSprite>().color = Color.white; 	
	}

}
