/*
 * Forwards a press-down on one revolver to WestStage2.ShowPistol with its Number, but only while
 * CanSelect is set.
 */
using UnityEngine;


public class WestStage2Object : MonoBehaviour
{
    public WestStage2 Stage2;
    public int Number;
    public bool CanSelect;

    public void Start()
    {
        CanSelect = false;
    }

    public void OnPress(bool isDown)
    {
        if (isDown && CanSelect)
        {
            Stage2.ShowPistol(Number);
        }
    }
}
