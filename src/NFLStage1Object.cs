/*
 * Forwards a click on this collider to NFLStage1.SelectGirl while CanSelect is set.
 */
using UnityEngine;

public class NFLStage1Object : MonoBehaviour
{
	public NFLStage1 Stage1;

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
		Debug.LogError("cliked");
		if (CanSelect)
		{
			Stage1.SelectGirl(Number);
		}
	}
}
