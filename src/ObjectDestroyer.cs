/*
 * Destroys any object whose 2D collider enters this trigger.
 */
using UnityEngine;

public class ObjectDestroyer : MonoBehaviour {
	void Start () {
	
	}
	
	void Update () {
	
	}

    void OnTriggerEnter2D(Collider2D other)
    {
        
        Destroy(other.gameObject);
    }
}
