/*
 * On load, switches every listed particle system and object off and then back on. Play starts all
 * listed particle systems.
 */
using UnityEngine;

public class ParticleSystemController : MonoBehaviour {
    public ParticleSystem[] ParticleSystems;
    public GameObject[] GameObjects;


    void Awake()
    {
        foreach (ParticleSystem ps in ParticleSystems)
            ps.gameObject.SetActive(false);

        foreach (GameObject go in GameObjects)
            go.gameObject.SetActive(false);

        foreach (GameObject go in GameObjects)
        {
            Vector3 vect3 = go.gameObject.transform.localPosition;
        }

        foreach (ParticleSystem ps in ParticleSystems)
        {
            Vector3 vect3 = ps.gameObject.transform.localPosition;
        }

        foreach (ParticleSystem ps in ParticleSystems)
            ps.gameObject.SetActive(true);

        foreach (GameObject go in GameObjects)
            go.gameObject.SetActive(true);
    }

	void Start () {
	}
	
	void Update () {
	}

    public void Play()
    {
        // Only the ParticleSystems array is played; the GameObjects list is affected only by the
        // toggling in Awake.
        foreach (ParticleSystem ps in ParticleSystems)
                ps.Play();
    }
}
