/*
 * Instance searches the scene for one T on first read and caches it in a static field per T.
 */
using UnityEngine;

public class Singleton<T> : MonoBehaviour where T : MonoBehaviour
{
    protected static T instance;

    public static T Instance
    {
        get
        {
            if (instance == null)
            {
                instance = (T)FindObjectOfType(typeof(T));

                // When nothing is found it logs, returns null, and searches again on the next
                // read.
                if (instance == null)
                {
                    DebugConsole.LogError("An instance of " + typeof(T) + " is needed in the scene, but there is none.");
                }
            }

            return instance;
        }
    }
}
