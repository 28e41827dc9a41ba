/*
 * On start, publishes its dark background and canvas to GameManager's static fields for shared
 * use.
 */
using UnityEngine;

public class BonusGamesDarkBGActivator : MonoBehaviour
{
    public GameObject DarkBG;
    public GameObject DarkBGCanvas;

    void Start()
    {
        GameManager.CurrentDarkBG = DarkBG;
        GameManager.CurrentDarkBGCanvas = DarkBGCanvas;
    }
    
    void Update()
    {
    
    }
}
