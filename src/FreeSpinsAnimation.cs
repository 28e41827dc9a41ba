/*
 * Free-spins notification that shows a number built from digit prefabs. PlayNotification shows the
 * root, starts the inherited particles and discards the previous digits; CreateDigit then appends
 * one digit at a time under NumberRoot.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///     Animation when free spins mode is activated for the slot.
/// </summary>
public class FreeSpinsAnimation : NotificationAnimation
{
    #region Public data.
    public UIGrid NumberRoot;
    public GameObject DigitPrefab;
    public Sprite[] DigitsSprite;
    public List<SpriteRenderer> Digits;
    #endregion

    #region Public methods.

    /// <summary>
    ///     Plays notification animation and removes previously created digits.
    /// </summary>
    public override void PlayNotification()
    {
        NotificationRoot.gameObject.SetActive(true);
        PlayParticles();

        // The list and each of its entries may be null; an entry whose GameObject was already
        // destroyed compares as null in Unity and is skipped.
        if (Digits != null)
        {
            foreach (SpriteRenderer route in Digits)
            {
                if (route != null)
                {
                    Destroy(route.gameObject);
                }
            }
        }

        Digits = new List<SpriteRenderer>();
    }

    public override void Update()
    {
    }

    public void CreateDigit()
    {
        // DigitPrefab needs a SpriteRenderer on its root, since that component is what the list
        // stores.
        GameObject g = Instantiate(DigitPrefab);
        g.transform.parent = NumberRoot.gameObject.transform;
        g.transform.localScale = new Vector3(1,1,1);
        g.transform.localPosition = new Vector3(0, 0, 0);

        Digits.Add(g.GetComponent<SpriteRenderer>());
    }

    #endregion
}
