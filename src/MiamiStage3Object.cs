/*
 * Forwards a press on a safe to MiamiStage3.HideSeif with its Number, only while CanSelect is set.
 */
using UnityEngine;

public class MiamiStage3Object : MonoBehaviour
{
	public MiamiStage3 Stage3;

	public bool CanSelect;

	public int Number;

	private void Start()
	{
		CanSelect = false;
	}

	private void Update()
	{
	}

	public void OnPress(bool isDown)
	{
		if (isDown && CanSelect)
		{
			Stage3.HideSeif(Number);
		}
	}
}
