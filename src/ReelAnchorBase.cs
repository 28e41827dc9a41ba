/*
 * An empty MonoBehaviour with only an explicit parameterless constructor.
 */
using UnityEngine;

public class ReelAnchorBase : MonoBehaviour
{
    public ReelAnchorBase()
    {
        
    }

}
