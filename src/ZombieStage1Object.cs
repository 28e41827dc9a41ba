using UnityEngine;
using UnityEngine.UI;

public class ZombieStage1Object : MonoBehaviour {

	public ZombieStage1 Stage1;

	public int Number;

    public bool CanSelect;
    public bool Selected;

	// Use this for initialization
	void Start () 
	{
        CanSelect = true;
	}
	
	// Update is called once per frame
	void Update () 
	{
	
	}



	void OnMouseDown()
	{
        if (CanSelect) {
            Debug.Log("clickZombieBonus");
            Stage1.Fire();
            Stage1.SelectItem(Number);
        }
	}
}
