/*
 * On start, deactivates the object and appends a space to its Text, then after 0.1 s reactivates
 * it and trims every trailing space, including any the text already had.
 */
using UnityEngine;
using UnityEngine.UI;

public class FontsHack: MonoBehaviour {

    void Start () {
        gameObject.SetActive(false);
        if (GetComponent<Text>() != null)
            GetComponent<Text>().text += " ";
        Invoke("Hack", 0.1f);
    }
    public void Hack () {
        gameObject.SetActive(true);
        if (GetComponent<Text>() != null)
            GetComponent<Text>().text = GetComponent<Text>().text.TrimEnd(' ');
    }
}
