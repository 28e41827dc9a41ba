/*
 * Keeps one persistent service object that regularly spawns a connection-check prefab and tidies
 * up after each scene load. Start keeps the first instance across scenes and destroys any later
 * duplicate, and only that first instance runs InternetChecker. On each scene load it collects
 * winter-effect objects, destroying them when UserData.WinterEffects is off. It also drops queued
 * network requests unless the new scene is Lobby or Preloader. Setting
 * IsInternetConnectionPopupPresent to true logs the change and shows the no-connection popup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using System;
using SimpleJSON;
using UnityEngine.SceneManagement;

using Random = UnityEngine.Random;

public class Service : MonoBehaviour
{
    /// <summary>
    /// Seconds between two checker spawns.
    /// </summary>
    private const float InternetCheckerDeltaTime = 5.0f;
    public const int RequiredFailedConnection = 5;

    public GameObject InternetCheckerPrefab;
    public static int FailedConnectionCounter = 0;

    private static GameObject _serviceOwner;
    private static GameObject _currentInternetChecker;

    public List<GameObject> WinterEffectsOnScene;

    void OnLevelWasLoaded(int level)
    {
        WinterEffectsOnScene.Clear();
        foreach (GameObject go in GameObject.FindGameObjectsWithTag("WinterEffect"))
        {
            WinterEffectsOnScene.Add(go);
            if (!UserData.WinterEffects)
            {
                go.SetActive(false);
                Destroy(go);
            }
        }

        // Pending requests are dropped in every scene except Lobby and Preloader. The in-flight
        // event is deactivated as well as the backlog cleared.
        if (NetworkRequests.GlobalNetQueue.Events.Count > 0)
        {
            if (Application.loadedLevelName != "Lobby" && Application.loadedLevelName != "Preloader")
            {
                NetworkRequests.GlobalNetQueue.CurrentEvent.IsActive = false;
                NetworkRequests.GlobalNetQueue.Events.Clear();
            }
        }
    }

    private static bool _isInternetConnectionPopupPresent = false;
    public static bool IsInternetConnectionPopupPresent {
        get {
            return _isInternetConnectionPopupPresent;
        }
        set {
            _isInternetConnectionPopupPresent = value;
            DebugConsole.LogWarning("Popup present = " + value);
            if (value)
            {
                PopupsManager.ShowNoInternetConnectionPopup(false);
            }
        }
    }

    void Start()
    {
        if (_serviceOwner == null)
        {
            // The static owner means the first Service to start wins, and services in later scenes
            // remove themselves.
            _serviceOwner = gameObject;
            DontDestroyOnLoad(gameObject);
            StartCoroutine(InternetChecker());
        } else
        {
            Destroy(gameObject);
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    IEnumerator InternetChecker()
    {
        while (true)
        {
            if (InternetCheckerPrefab == null)
            {
                // A missing prefab ends the loop for good, and it is not checked again.
                yield break;
            }
            // A new instance is spawned each cycle, and this loop never destroys any of them.
            GameObject checker = Instantiate(InternetCheckerPrefab);
            yield return new WaitForSeconds(InternetCheckerDeltaTime);
        }
    }
    public void OnParametersGet(string url)
    {
        AWS.AWSSlot.SetRequestParameters(url);
    }

    void OnGUI()
    {
    }
}
