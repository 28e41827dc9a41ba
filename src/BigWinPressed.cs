/*
 * Sets the big-win stop flag when this object's collider is clicked, after turning off 2D
 * collisions between layers 31 and 9.
 */
using UnityEngine;

public class BigWinPressed : MonoBehaviour {
	void Start () {
        Physics2D.IgnoreLayerCollision(31, 9);
	}

    void Update()
    {
        RaycastHit2D hit = Physics2D.Raycast((Vector2)GameObject.Find("GameCamera").GetComponent<Camera>().ScreenToWorldPoint(Input.mousePosition), Vector2.zero);
        if (hit.collider != null) {
        }
    }

    void OnMouseDown() {
        DebugConsole.LogWarning("PRESSED!!");
        BigWinOverlay.BigWinStopPressed = true;
    }
}
