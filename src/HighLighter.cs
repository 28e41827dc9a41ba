/*
 * Shows SelectedCell on this object's SpriteRenderer while the pointer hovers, and clears it on
 * exit.
 */
using UnityEngine;

public class HighLighter : MonoBehaviour
{
    public GameObject Root;
    public Sprite SelectedCell;
    private SpriteRenderer sr;



    void Start()
    {
        sr = GetComponent<SpriteRenderer>();
    }

    void OnMouseEnter()
    {
        sr.sprite = SelectedCell;
    }
    void OnMouseExit()
    {
        // Null leaves the cell blank until the next hover.
        sr.sprite = null;
    }
}
