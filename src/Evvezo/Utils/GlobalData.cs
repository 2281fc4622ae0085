/*
 * Keeps one persistent GameObject per name across scene loads: the first to wake is cached
 * statically and survives loads, and later ones with the same name are destroyed at once.
 */
using UnityEngine;
using System.Collections.Generic;
using Evvezo.Utils;

namespace Evvezo.Utils {
    public class GlobalData : MonoBehaviour {
        static  Dictionary<string, GameObject> cache = new Dictionary<string, GameObject>();
        private void Awake() {
            DontDestroyOnLoad (gameObject);
            if (cache.ContainsKey (name)) {
                DestroyImmediate (gameObject);
            }
            else{
                cache[name] = gameObject;
            }
        }
    
        // Use this for initialization
        void Start () {
        
        }
    }
}
