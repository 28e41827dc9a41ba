using UnityEngine;

public class LobbyBackground : MonoBehaviour
{
	public GameObject draggable;
	// Use this for initialization
	void Start()
	{
		
	}
	
	// Update is called once per frame
	void Update()
	{
		transform.position = new Vector3(draggable.GetComponent<RectTransform>().position.x / 2.5f,
			transform.position.y,
			transform.position.z);
	}

	public void AdjustBGPosition()
	{
	}
}
