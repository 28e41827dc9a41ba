/*
 * Forwards a press-down on one stagecoach to WestStage3.DiligenceClick with its Number, but only
 * while CanPress is set.
 */
using UnityEngine;


public class WestStage3Object : MonoBehaviour
{
    public WestStage3 Stage3;
    public int Number;
    public bool CanPress;
    
    public void Start()
    {
        CanPress = false;
    }

    private void OnPress(bool isDown)
    {
        if (isDown && CanPress)
        {
            Stage3.DiligenceClick(Number);
        }
    }
}
