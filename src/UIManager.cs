/*
 * Holds references to the mobile and web UI containers and the lobby top panels.
 */
using UnityEngine;

public class UIManager : MonoBehaviour {
    public MobileUIContainer MobileUI;
    public WebUIContainer WebUI;

    public GameObject LobbyTopPanel;
    public GameObject LobbyTopPanelWeb;

    void Awake()
    {
    }
}
