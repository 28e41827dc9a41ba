/*
 * Moves the object to TargetPosition on start, only when the device type is "iPhone".
 */
using UnityEngine;

public class PiratesMultipliersPosition : MonoBehaviour
{
    public Vector3 TargetPosition;
    void Start ()
    {
        if(UserData.DeviceType == "iPhone")
        {
            gameObject.transform.localPosition = TargetPosition;
        }
    }

    void Update ()
    {
	
    }
}
