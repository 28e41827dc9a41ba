/*
 * Hides the money and blood objects at start. KillMe sets the Animator's IsAlive to false, shows
 * the money label with TotalBet as its text, plays its position tween, and destroys the zombie
 * after 1.5 seconds.
 */
using UnityEngine;

public class ZombieObject : MonoBehaviour
{
    public GameObject moneyOnKill;
    public GameObject bood;
    
    public void Start()
    {
        moneyOnKill.gameObject.SetActive(false);
        bood.gameObject.SetActive(false);
    }

    public void KillMe()
    {
        Debug.LogError("Zombie died");
        GetComponent<Animator>().SetBool("IsAlive", false);
        moneyOnKill.gameObject.SetActive(true);
        moneyOnKill.gameObject.GetComponent<TMPro.TextMeshProUGUI>().text = UserData.TotalBet.ToString();
        moneyOnKill.gameObject.GetComponent<TweenPosition>().PlayForward();
        Destroy(gameObject, 1.5f);
    }
}
