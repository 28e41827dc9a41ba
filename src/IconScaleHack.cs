/*
 * Holds inspector fields for a scale amount, an on/off flag and a list of icon ids.
 */
using System.Collections.Generic;
using UnityEngine;

public class IconScaleHack : MonoBehaviour
{
    public float toScaleAmount;
    public bool hackActive;
    public List<int> iconsToHack = new List<int>();


    private void FixedUpdate()
    {
    }
}
