/*
 * Routes a click on a clover to the bonus stage, or, for numbers 30 and up, to the gold clover
 * panel.
 */
using UnityEngine;

public class PatrickStage1Object : MonoBehaviour
{
    public PatrickStage1 Stage1;
    public int Number;
    public bool CanSelect;
    public bool Selected;

    private void Start ()
    {
        CanSelect = true;
    }
	
	private void Update ()
    {
	}

    private void OnMouseDown()
    {
        if (CanSelect)
        {
            // Keeps this clover locked later, since the stage's UnblockButtons skips selected
            // ones.
            Selected = true;
            if (Number < 30)
            {
                Stage1.SelectItem(Number);
            }
            else
            {
                var gold_clover = FindObjectOfType<PatrickGoldCloverPanel>();
                gold_clover.ShowResult(Number);
            }
        }
    }
}
