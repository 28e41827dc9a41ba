/*
 * Forwards a press on one of the five targets to ChristmasStage1 with its Number, but only while
 * the stage leaves CanSelect set.
 */
using UnityEngine;

public class ChristmasStage1Object : MonoBehaviour
{

    public ChristmasStage1 Stage1;
    public int Number;
    public bool CanSelect;

    // Use this for initialization
    void Start()
    {
        // Targets start selectable, so the first throw needs no earlier server reply.
        CanSelect = true;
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
                Stage1.ShowElement(Number);
                Stage1.ThrowSnowball(Number);
            }
        }
    }

    private void OnHover(bool isOver)
    {

    }


}
