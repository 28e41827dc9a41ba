/*
 * Unity component whose Start and Update callbacks are empty.
 */
using UnityEngine;

public class Testings : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
	
	}
}
