using UnityEngine;

public class ChristmasStage2Object : MonoBehaviour
{

    public ChristmasStage2 Stage2;
    public bool CanSelect;
    public int Number;

    // Use this for initialization
    void Start()
    {
        CanSelect = false;
    }

    // Update is called once per frame
    void Update()
    {

    }

    private void OnPress(bool isDown)
    {
        if (CanSelect)
        {
            if (isDown)
            {
                Stage2.HideSock(Number);
            }
        }
    }

   
}
