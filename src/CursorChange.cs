/*
 * MonoBehaviour whose start, update and mouse enter and exit callbacks all have empty bodies.
 */
using UnityEngine;

public class CursorChange : MonoBehaviour {

	void Start () {
	
	}
	
	void Update () {
	
	}
    void OnMouseEnter()
    {
    }

    void OnMouseExit()
    {
    }

}
