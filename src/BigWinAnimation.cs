/*
 * Big-win notification that builds its amount from digit objects. PlayNotification shows the root,
 * starts the inherited particles and destroys the digits left from the previous play; CreateDigit
 * then adds one digit at a time under NumberRoot.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
///     Special animation which played, when user receives big win.
/// </summary>
public class BigWinAnimation : NotificationAnimation
{
    public UIGrid NumberRoot;
    public GameObject DigitPrefab;
    public Sprite[] DigitsSprite;
    /// <summary>
    /// Digits created since the last PlayNotification; the next play destroys their GameObjects and
    /// starts a new list.
    /// </summary>
    public List<SpriteRenderer> Digits;

    #region Public methods.

    /// <summary>
    ///     Plays notification animation and removes previously created digits.
    /// </summary>
    public override void PlayNotification()
    {
        NotificationRoot.gameObject.SetActive(true);
        PlayParticles();

        foreach (SpriteRenderer route in Digits)
        {
            Destroy(route.gameObject);
        }

        Digits = new List<SpriteRenderer>();
    }

    public override void Update()
    {
    }

    public void CreateDigit()
    {
        GameObject g = Instantiate(DigitPrefab);
        g.transform.parent = NumberRoot.gameObject.transform;
        g.transform.localScale = new Vector3(1, 1, 1);
        g.transform.localPosition = new Vector3(0, 0, 0);

        Digits.Add(g.GetComponent<SpriteRenderer>());
    }

    #endregion
}
