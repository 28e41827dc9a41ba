/*
 * Loads sale assets for the active offer from streamed resources. Start waits for
 * UserData.InstanceCheckDone before running Initialize. PopupsShowcaseHandler reads offer names
 * from a server response into activeSales and sets OffersManager.ActiveSaleName. After each scene
 * load, the lobby gets the sale tab placed under the top panel, and the sale popup is queued the
 * first time each sale name is seen. Other scenes get only the tab, shifted slightly.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using SimpleJSON;
public class OffersLoader : AssetLoaderBase
{
    public static OffersLoader Instance;
    /// <summary>
    /// This is built from StreamedResourcesURL when the type is first initialized, so later changes
    /// to that URL do not reach it.
    /// </summary>
    public static string popupsURL = UserData.StreamedResourcesURL + "popups/";
	string saleTabPostfix = "_tab";
	/// <summary>
	/// Because this is static, it is shared with shownSales across all instances and scene loads.
	/// </summary>
	static List<string> activeSales = null;
    public static string salePrefix = "sale_";

    static List<string> shownSales = null;
    static string TopPanelTag = "TopPanel";

    IEnumerator Start()
    {
        Instance = this;
        // Recreated on every Start, which forgets which sales have already been queued.
        shownSales = new List<string>();
        // Polled once per frame, so Initialize runs only after the user instance check is done.
        while (!UserData.InstanceCheckDone)
        {
            yield return null;
        }

        yield return StartCoroutine(Initialize());
    }

    void OnEnable()
	{
        
	}

    void Awake()
    {
        // Instance is set in Awake as well as Start, so it is already available when other scripts
        // run their Start.
        Instance = this;
    }

    /// <summary>
    /// Unity calls this after each scene load. It runs as a coroutine because the tab prefab comes
    /// through the Load coroutine. An empty ActiveSaleName skips both branches.
    /// </summary>
    IEnumerator OnLevelWasLoaded(int level)
    {
		if (GameManager.CurrentGameState == GameState.Lobby && Application.loadedLevelName == "Lobby" && OffersManager.ActiveSaleName != string.Empty)
		{
            GameObject saleTab = null;
            // Load returns its result through the callback, and saleTab stays null if nothing is
            // delivered.
            yield return StartCoroutine(Load(popupsURL + OffersManager.ActiveSaleName, OffersManager.ActiveSaleName + saleTabPostfix, (GameObject value) => saleTab = value));

			// shownSales is null until Start has run; in that case the popup is not queued, but
			// the tab still is.
			if(shownSales != null && !shownSales.Contains(OffersManager.ActiveSaleName))
			{
                shownSales.Add(OffersManager.ActiveSaleName);

				CommonSalePopupEvent commonSale = new CommonSalePopupEvent{ saleName = OffersManager.ActiveSaleName };

				if(LobbyGui.Instance != null)
				{
					LobbyGui.Instance.VisualEventsQueue.AddEvent(commonSale);
				}
				else
				{
					Debug.LogError("Lobby gui instance is null");
				}
			}

            // The tab is attached on every lobby load, even when the popup has already been shown.
            GameObject TopPanel = GameObject.FindWithTag(TopPanelTag);
			if(TopPanel != null && saleTab != null)
			{
                GameObject tab = Instantiate(saleTab) as GameObject;
                tab.transform.SetParent(TopPanel.transform, false);
            }
			else
			{
				Debug.LogError("Top Panel object not found");
			}
		}

		if(Application.loadedLevelName != "Lobby" && OffersManager.ActiveSaleName != string.Empty)
		{
            GameObject TopPanel = GameObject.FindWithTag(TopPanelTag);
			if(TopPanel != null)
			{
				Debug.Log ("Slot top panel found");
                GameObject tabPrefab = null;
                yield return StartCoroutine(Load(popupsURL + OffersManager.ActiveSaleName, OffersManager.ActiveSaleName + saleTabPostfix, (GameObject value) => tabPrefab = value));
                // Stops without adding a tab if the prefab could not be loaded.
                if (tabPrefab == null)
                {
                    yield break;
                }
                GameObject tab = Instantiate(tabPrefab) as GameObject;
                tab.transform.SetParent(TopPanel.transform, false);
                // Example: a local position of (10, 5) ends up at (40, -15). The z value becomes 0
                // because the two-argument Vector3 constructor sets it.
                tab.transform.localPosition = new Vector3(tab.transform.localPosition.x + 30f, tab.transform.localPosition.y - 20f);
			}
			yield return null;
		}
	}

    public void PopupsShowcaseHandler(JSONNode result)
    {
        // Clears and reuses the existing list, creating it only on the first call.
        if(activeSales != null) 
        {
            activeSales.Clear();
        }
        if(activeSales == null)
        {
            activeSales = new List<string>();
        }

        if(result["data"]["offers"] != null)
        {
            // Each key under data.offers is one offer name. For keys a then b, activeSales holds
            // both names, but ActiveSaleName ends as sale_b because each pass overwrites it.
            var list = result["data"]["offers"].Keys.ToList();
            foreach(var item in list)
            {
                string offer = Convert.ToString(item);
                Debug.Log("ACTIVE SALE:" + offer);
                if(!activeSales.Contains(offer))
                {
                    activeSales.Add(offer);
                }
                OffersManager.ActiveSaleName = salePrefix + offer;
            }
        }
    }
}
