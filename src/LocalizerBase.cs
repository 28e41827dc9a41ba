/*
 * Base for the localizers. Start parses an optional JSON Resources asset into TextsNode and
 * subscribes SwitchLanguage to language changes, and OnDestroy removes that handler.
 */
using UnityEngine;
using SimpleJSON;
using TMPro;

public class LocalizerBase : MonoBehaviour
{
    public JSONNode TextsNode;

    public TextAsset Resources;

    public TextMeshProUGUI[] LocalizableValues;

    public virtual void Start()
    {
        if (Resources != null)
        {
            TextsNode = JSONNode.Parse(Resources.text);
        }

        LocalizationSettings.OnSwitchLanguage += SwitchLanguage;
    }

    public virtual void SwitchLanguage()
    {
       
    }

    public virtual void OnDestroy()
    {
        // SwitchLanguage is virtual, so this also removes handlers that subclasses subscribed in
        // their own Start.
        LocalizationSettings.OnSwitchLanguage -= SwitchLanguage;
    }
}
