/*
 * Keeps one object alive across scene loads. The first instance marks itself DontDestroyOnLoad,
 * and any later copy, for example one in a reloaded scene, destroys itself before reaching that
 * call.
 */
using UnityEngine;
public class singletonOST : MonoBehaviour {
        private static singletonOST instance;

        public static singletonOST Instance
        {
            get { return instance; }
        }

        private void Awake()
        {
            if (instance != null && instance!= this)
            {
                Destroy(this.gameObject);
                return;
            }
            else
            {
                instance = this;
            }
            DontDestroyOnLoad(this.gameObject);
            DebugConsole.Log("Will not be destroyed on load");
        }

        // Use this for initialization
        void Start()
        {
        }

        // Update is called once per frame
        void Update()
        {
        }
   }
