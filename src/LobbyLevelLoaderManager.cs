/*
 * Runs slot downloads one at a time from a queue. Update starts ParseSlotJSON for the tile at the
 * head once, guarded by its IsLoadingStart flag. It drops the head when its IsLoadingFinish is
 * set, so the next tile starts on the following frame. AddSlotToLoad toggles a tile in the queue
 * and cancels its running load if it is already there, and Start restores the saved lobby scroll
 * position.
 */
using System.Collections.Generic;
using SimpleJSON;
using UnityEngine;
using UnityEngine.UI;

public class LobbyLevelLoaderManager : MonoBehaviour
{
    public static LobbyLevelLoaderManager Instance;
    public List<LobbyLevelLoader> SlotsToLoad = new List<LobbyLevelLoader>();
    /// <summary>
    /// Coroutines started for ParseSlotJSON, kept so a cancel can stop them; only a cancel removes
    /// entries.
    /// </summary>
    private Dictionary<LobbyLevelLoader, Coroutine> runningLoads = new Dictionary<LobbyLevelLoader, Coroutine>();
	// Use this for initialization
	void Start ()
	{
	    Instance = this;
	    if (UserData.LobbyCamPos != Vector2.zero)
	    {
            GetComponent<RectTransform>().anchoredPosition = UserData.LobbyCamPos;
	    }
	    if (UserData.DeviceType == "iPhone")
	    {
            gameObject.transform.localScale = new Vector3(0.8f, 0.8f, 0.8f);
	    }
	}
	
	// Update is called once per frame
	void Update ()
	{
	    if (SlotsToLoad.Count > 0)
	    {
            if (!SlotsToLoad[0].IsLoadingStart)
            {
                SlotsToLoad[0].IsLoadingStart = true;
                runningLoads[SlotsToLoad[0]] = StartCoroutine(SlotsToLoad[0].ParseSlotJSON());   
            }
	        if (SlotsToLoad[0].IsLoadingFinish)
	        {
	            SlotsToLoad.RemoveAt(0);
	        }
	    }
	}

    public void AddSlotToLoad(LobbyLevelLoader lll)
    {
        
        if (SlotsToLoad.Contains(lll))
        {
            Coroutine running;
            // The manager stops its own coroutine and the tile stops its own, since LoadBundle
            // runs on the tile; resetting progress and IsLoadingStart lets a later re-queue start
            // fresh.
            if (lll.IsLoadingStart && runningLoads.TryGetValue(lll, out running))
            {
                if (running != null)
                {
                    StopCoroutine(running);
                }
                runningLoads.Remove(lll);
                lll.StopAllCoroutines();
            }
            if (lll.cachedDownload != null)
            {
                lll.cachedDownload.Dispose();   
            }
            SlotsToLoad.Remove(lll);
            lll.downloadprogress = 0f;
            lll.ProgressBar.SetActive(false);
            lll.ProgressBar.GetComponent<Slider>().value = 0f;
            lll.IsLoadingStart = false;
        }
        else
        {
            // A newly queued tile shows an empty progress bar until the manager reaches it.
            SlotsToLoad.Add(lll);
            lll.ProgressBar.SetActive(true);
            lll.ProgressBar.GetComponent<Slider>().value = 0f;
        }
    }

    public void DeleteSlotToLoad(LobbyLevelLoader lll)
    {
        SlotsToLoad.Remove(lll);
    }

    public bool IsQueueEmpty()
    {
        if (SlotsToLoad.Count == 0)
        {
            return true;
        }
        else
        {
            return false;
        }
    }
}
