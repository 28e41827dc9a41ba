/*
 * Forwards a click on a map to the first pirate stage.
 */
using UnityEngine;

public class PiratesStage1Object : MonoBehaviour
{
    public PiratesStage1 Stage1;
    public bool CanSelect;
    public int Number;

    private void Start ()
    {
       
	}
	
	private void Update ()
    {
	}

    private void OnMouseDown()
    {
        // Stays false until the stage receives its server result.
        if (CanSelect)
        {
            Stage1.HideMap(Number);
        }
    }
}
