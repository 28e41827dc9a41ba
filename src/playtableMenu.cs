/*
 * Playtable screen buttons: one adds DLAA anti-aliasing to VectorCam, one turns on IndieEffects
 * motion blur on Camera, and one destroys the playtable UI root.
 */
using UnityEngine;

public class playtableMenu : MonoBehaviour {
	
	// Use this for initialization
	void Start () {
	
	}
    public void DLAA()
    {
        GameObject.Find("VectorCam").AddComponent<AA>();
        GameObject.Find("VectorCam").GetComponent<AA>().mode = AA.AAMode.DLAA;
    }
    public void MotionBlurOn()
    {
        GameObject.Find("Camera").GetComponent<IndieEffects>().motionBlur=true;
    }
    public void backButton()
    {
        Destroy(GameObject.Find("UI Root_Playtable"));
    }
	// Update is called once per frame
	void Update () {
	
	}
}
