/*
 * Switches a lobby tile between its locked, download and play looks by showing one of three child
 * objects and tinting the icon gray unless it is playable. The play and download states also clear
 * LockState on the parent LobbyLevelLoader, so its click handlers stop treating the tile as
 * locked. The lock state leaves that flag as it is.
 */
using UnityEngine;
using TMPro;
using UnityEngine.UI;

public class LobbyLevelStateManager : MonoBehaviour
{
    public enum LobbyLevelStates
    {
        Lock,
        Download,
        Play,
        Try
    }

    public LobbyLevelStates LobbyLevelState;

    public GameObject PlayState;
    public GameObject DownloadState;
    public GameObject LockState;
    public GameObject ShineEffect;

    public GameObject LevelIcon;

    public TextMeshProUGUI LockStateLevel;

    // Use this for initialization
    void Start()
    {
        
    }

    public void Init()
    {
        SetLockState(0);
    }

    public void SetPlayState()
    {
        transform.parent.GetComponent<LobbyLevelLoader>().LockState = false;
        LobbyLevelState = LobbyLevelStates.Play;
        DownloadState.SetActive(false);
        LockState.SetActive(false);
        PlayState.SetActive(true);

        LevelIcon.GetComponent<Image>().color = Color.white;
    }

    public void SetDownloadState()
    {
        // Needs a LobbyLevelLoader and a Button on the parent object; the button is made clickable
        // so the download prompt can open.
        transform.parent.GetComponent<LobbyLevelLoader>().LockState = false;
        LobbyLevelState = LobbyLevelStates.Download;
        LockState.SetActive(false);
        PlayState.SetActive(false);
        DownloadState.SetActive(true);
        transform.parent.GetComponent<Button>().interactable = true;

        LevelIcon.GetComponent<Image>().color = Color.gray;

    }

    public void SetLockState(int level)
    {
        LobbyLevelState = LobbyLevelStates.Lock;
        DownloadState.SetActive(false);
        PlayState.SetActive(false);
        LockState.SetActive(true);
        if (LockStateLevel != null)
        {
            LockStateLevel.text = level.ToString();
        }

        LevelIcon.GetComponent<Image>().color = Color.gray;
    }

    public void EnableShine()
    {
        ShineEffect.SetActive(true);
    }
}
