/*
 * Hides every active object tagged UIEffect while this component is enabled, and turns the same
 * objects back on when it is disabled.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(UnityEngine.UI.Image))]
public class UIEffectsToggle : MonoBehaviour
{
    List<GameObject> disabledObjects = new List<GameObject>();

    void OnEnable()
    {
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("UIEffect"))
        {
            // Only objects that were active when found are recorded, so only those are re-enabled
            // later.
            disabledObjects.Add(go);
            go.SetActive(false);
        }
    }

    void OnDisable()
    {
        foreach (GameObject go in disabledObjects)
            go.SetActive(true);
        disabledObjects.Clear();
    }

}
