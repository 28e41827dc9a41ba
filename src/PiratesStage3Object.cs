/*
 * Forwards a click to Stage3.ChooseGrot with Number, but only while the stage has set CanSelect.
 */
using UnityEngine;

public class PiratesStage3Object : MonoBehaviour
{
    public PiratesStage3 Stage3;
    public bool CanSelect;
    public int Number;

    void Start()
    {

    }

    void Update()
    {

    }

    void OnMouseDown()
    {
        if (CanSelect)
            Stage3.ChooseGrot(Number);
    }
}
