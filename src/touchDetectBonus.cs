/*
 * Runs a bonus-game pick scene. At stage 1, Start reloads user data and queues a spin with bet 1
 * and one line, followed by a cheat request that enables the bonus game; neither request has a
 * callback. proceedNextLevel branches on lastScene. On the last scene it moves the running bonus
 * total into UserData.CoinsWonInBonusGame one second later, where the bonus-end popup shows and
 * clears it. Otherwise it enables the collect button's collider and raises its label depth to 15.
 */
using UnityEngine;

public class touchDetectBonus : MonoBehaviour {

    private string[] objectNames = { "clickable_object0", "clickable_object1", "clickable_object2", "clickable_object3", "clickable_object4" };
    private int[] effectsArray = { 0, 1, 2, 3, 4 };
    private int RESULT;
    public int gameStage;
    public bool animatedObjects = true;
    Camera cam;    
    Camera camEffect;
    GameObject[] clickableGOs;
    public string previousUIroot;
    private bool gameOngoing = true;
    private string WinningObjectName;
    private int WinningObjectID;
    public string specialMethod;         //если не можем выбрать один из двух-используем этот
    public bool lastScene;      //определяет, является ли сцена последней для фриспинов
    public string nextSceneName;
    public string thisSceneUIroot;
    public GameObject collectBtn;
    public bool alreadyclicked;

    void Start()
    {
        if (gameStage == 1)
        {
            DebugConsole.LogError("cheating!");
            UserData.LoadUserData(string.Empty);

           NetworkRequestEvent ne = new NetworkRequestEvent(true, "spin", new string[]{ "bet=1", "lines=1" });
                                    
           NetworkRequests.GlobalNetQueue.AddEvent(ne);
           NetworkRequestEvent ne2 = new NetworkRequestEvent(true, "cheat/enableBonusGame", new string[]{string.Empty});
           NetworkRequests.GlobalNetQueue.AddEvent(ne2);
           
        }
    }


    /// <summary>
    /// Copies the total before zeroing it, so the amount is handed over once and the next bonus
    /// game starts from 0.
    /// </summary>
    private void BGEND()
    {
        UserData.CoinsWonInBonusGame = UserData.BonusGameCoinsWonSoFar;
        UserData.BonusGameCoinsWonSoFar = 0;
    }
    public void proceedNextLevel()
    {
        if (lastScene)
        {
            Invoke("BGEND", 1f);
        }
        else
        {
            DebugConsole.Log("LOST");
            if (collectBtn != null)
            {
                collectBtn.GetComponent<BoxCollider>().enabled = true;
                collectBtn.GetComponent<UILabel>().depth = 15;
            }
            return;
        }
    }

	void Update () {
	
	}

}
