/*
 * Forwards a click on this collider to NFLStage2.ThrowBall while CanSelect is set.
 */
using UnityEngine;

public class NFLStage2Object : MonoBehaviour
{
	public NFLStage2 Stage2;

	public int Number;

	public bool CanSelect;

	private void Start()
	{
		CanSelect = false;
	}

	private void Update()
	{
	}

	private void OnMouseDown()
	{
		if (CanSelect)
		{
			Stage2.ThrowBall(Number);
		}
	}
}
