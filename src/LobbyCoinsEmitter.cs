/*
 * Exposes a RectTransform for the coins' start position. Start and Update do nothing.
 */
using UnityEngine;

public class LobbyCoinsEmitter : MonoBehaviour
{
    public RectTransform InitialPosition;

	void Start () {
	
	}
	
	void Update () {
	
	}
}
