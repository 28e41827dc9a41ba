/*
 * Forwards a click on a cannon to the second pirate stage.
 */
using UnityEngine;

public class PiratesStage2Object : MonoBehaviour
{
    public PiratesStage2 Stage2;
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
        // The stage clears this for every cannon once one is fired.
        if (CanSelect)
        {
            Stage2.MakeShoot(Number);
        }
    }
}
