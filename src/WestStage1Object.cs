/*
 * Forwards a press (isDown true) to Stage1.SelectHorseshoe. CanSelect starts false until the stage
 * unlocks the horseshoes.
 */
using UnityEngine;

public class WestStage1Object : MonoBehaviour
{
    public WestStage1 Stage1;
    public int Number;
    public bool CanSelect;

    void Start()
    {
        CanSelect = false;
    }

    void OnPress(bool isDown)
    {
        if (isDown && CanSelect)
            Stage1.SelectHorseshoe(Number);
    }
}
