/*
 * Destroys the object this component sits on when its close handler is called.
 */
using UnityEngine;

public class GenericPopUpClose : MonoBehaviour
{
    public void OnCloseClick()
    {
        Destroy(gameObject);
    }

	void Start ()
	{
	    
	}
	
	void Update ()
	{
	    
	}
}
