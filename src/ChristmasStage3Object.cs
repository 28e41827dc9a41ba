using UnityEngine;

public class ChristmasStage3Object : MonoBehaviour
{

    public ChristmasStage3 Stage3;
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
                Stage3.HideGift(Number);
            }
        }
    }

}
