using UnityEngine;

namespace Evvezo.Utils
{
    /// <summary>
    /// One MonoBehaviour of a kind: instance is set in Awake; Instance finds the one in the scene or
    /// makes a new GameObject with it.
    /// </summary>
    public class SingletonMono<T> : MonoBehaviour where T : MonoBehaviour
    {
        public static T instance;

        public static T Instance
        {
            get
            {
                if (instance == null)
                {
                    instance = FindObjectOfType<T>();
                }
                if (instance == null)
                {
                    instance = new GameObject(typeof(T).Name).AddComponent<T>();
                }
                return instance;
            }
        }

        protected virtual void Awake()
        {
            instance = this as T;
        }
    }
}
