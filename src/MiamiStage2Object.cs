/*
 * Forwards a press on a car to MiamiStage2.GetCar with its Number, but only while CanSelect is
 * set.
 */
using UnityEngine;

public class MiamiStage2Object : MonoBehaviour
{
	public MiamiStage2 Stage2;

	public bool CanSelect;

	public int Number;

	private void Start()
	{
		CanSelect = false;
	}

	private void Update()
	{
	}

	private void OnPress(bool isDown)
	{
		if (isDown && CanSelect)
		{
			Stage2.GetCar(Number);
		}
	}
}
