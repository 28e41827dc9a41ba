/*
 * Creates a copy of ObjectToSpawn under the given parent, with the given scale, placed at the
 * spawner's own local position.
 */
using UnityEngine;

public class ObjectSpawner : MonoBehaviour {
    public GameObject ObjectToSpawn;

	public GameObject SpawnObject(GameObject parent, Vector3 localScale)
    {
        var obj = Instantiate(ObjectToSpawn);
        obj.transform.parent = parent.transform;
        obj.transform.localScale = localScale ;
        // The spawner's local position is reused as the local position inside the new parent, not
        // converted between the two spaces.
        obj.transform.localPosition = gameObject.transform.localPosition;

		return obj;
    }
}
