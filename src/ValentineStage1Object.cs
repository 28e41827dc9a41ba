/*
 * A prop that starts selectable. A click while CanSelect is set marks it Selected, so the stage
 * never re-enables or blinks it again. The click also reports Number and turns off the light.
 */
using UnityEngine;
using System;
using Object = System.Object;

public class ValentineStage1Object : MonoBehaviour
{
    public ValentineStage1 Stage1;
    public int Number;
    public bool CanSelect;
    public bool Selected;
    public GameObject Light;

    void Start()
    {
        CanSelect = true;
    }

    void Update()
    {
       
    }

    void OnMouseDown()
    {
        if (CanSelect)
        {
            Selected = true;
            Stage1.SelectItem(Number);
            Light.SetActive(false);
        }            
    }
}
