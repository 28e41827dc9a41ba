/*
 * Represents one gift row in the gifts popup. Its Collect button sends gift/get with the row's Gid
 * and adds 50 coins on a successful reply. Whatever the reply, it then asks
 * GiftsController.Instance to reopen the collect tab and reload the list.
 */
using SimpleJSON;
using TMPro;
using UnityEngine;
using UnityEngine.UI;

public class GiftsItem : MonoBehaviour {

    public Image Avatar;
    public TextMeshProUGUI Name;
    public Button Collect;
    public string Fid;
    public int Gid;


    public void CollectClick()
    {
        var ne = new NetworkRequestEvent(true, "gift/get","gift_id=" + Gid);
        ne.ResponceReseived += (JSONNode jsn) =>
        {
            Debug.LogError("CollectClick");

            if (jsn["success"].AsBool == true)
            {
                UserData.Balance += 50;
            }

            GiftsController.Instance.CollectGiftButtonClick();
        };
        NetworkRequests.GlobalNetQueue.AddEvent(ne);
    }

	// Use this for initialization
	void Start ()
	{
	    Collect.onClick.AddListener(CollectClick);
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
