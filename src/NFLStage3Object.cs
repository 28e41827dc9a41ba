/*
 * Forwards mouse clicks on this object to Stage3.ThrowBall, but only while CanSelect is true;
 * Start clears the flag and NFLStage3 sets or clears it.
 */
using UnityEngine;

public class NFLStage3Object : MonoBehaviour
{
	public NFLStage3 Stage3;
	public bool CanSelect;

	void Start()
	{
		CanSelect = false;
	}

	void Update()
	{
	}

	void OnMouseDown()
	{
		Debug.LogError("clicked");
		if(CanSelect)
		    Stage3.ThrowBall();
	}
}
