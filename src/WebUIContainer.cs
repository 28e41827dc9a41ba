/*
 * Holds the balance, points and gems text fields for the web layout.
 */
using TMPro;
using UnityEngine;

public class WebUIContainer : MonoBehaviour {
    public TextMeshProUGUI Balance;
    public TextMeshProUGUI Points;
    public TextMeshProUGUI Gems;
}
