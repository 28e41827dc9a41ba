/*
 * Draws an IMGUI Start button at 10,10, sized 100 by 50.
 */
using UnityEngine;

public class TestAnimation : MonoBehaviour
{
	

	void Start ()
	{
		
	}

	void Update ()
	{
	
	}

	void OnGUI()
	{
		if (GUI.Button(new Rect(10,10,100,50), "Start"))
		{
			
		}
	}
}
