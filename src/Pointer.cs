using UnityEngine;

public class Pointer : MonoBehaviour {

    // Use this for initialization
    void Start () {
    }

    // Update is called once per frame
    void Update () {
    }

    void OnCollisionEnter2D (Collision2D coll) {
        if (coll.gameObject.tag == "WheelLight") {
            DailyBonusController.Instance.PlayPointerSound();
        }
    }
}
