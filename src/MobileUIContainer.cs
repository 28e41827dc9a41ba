/*
 * Holds the balance, points and gems text fields for the mobile layout.
 */
using TMPro;
using UnityEngine;

public class MobileUIContainer : MonoBehaviour {
    public TextMeshProUGUI Balance;
    public TextMeshProUGUI Points;
    public TextMeshProUGUI Gems;
}
