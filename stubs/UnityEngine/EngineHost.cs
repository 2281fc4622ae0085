// Stand-in only, no Unity API: the hooks through which a host program (the example, the tests)
// drives the engine stand-in in place of the Unity player.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    public static class EngineHost
    {
        internal static Dictionary<string, Object> assets = new Dictionary<string, Object>();

        /// <summary>Runs one frame: Start, Update, coroutines, then the destroys asked for.</summary>
        public static void Step(float deltaTime = 1f / 60f)
        {
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            PlayerLoop.Step();
        }

        /// <summary>Destroys every object and sets the engine's static state back to a new start.</summary>
        public static void Reset()
        {
            foreach (Transform root in PlayerLoop.roots.ToList())
                PlayerLoop.DestroyNow(root.gameObject);
            PlayerLoop.roots.Clear();
            PlayerLoop.coroutines.Clear();
            PlayerLoop.toDestroy.Clear();
            assets.Clear();
            Time.time = 0f;
            Time.deltaTime = 0f;
            Screen.width = 1080;
            Screen.height = 1920;
            Input.mousePosition = Vector3.zero;
            Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
            Application.persistentDataPath = Application.DefaultPersistentDataPath();
            EventSystems.EventSystem.current = null;
        }

        public static void SetPersistentDataPath(string path)
        {
            Application.persistentDataPath = path;
        }

        public static void SetScreen(int width, int height)
        {
            Screen.width = width;
            Screen.height = height;
        }

        public static void SetInternetReachability(NetworkReachability reachability)
        {
            Application.internetReachability = reachability;
        }

        public static void SetMousePosition(Vector3 position)
        {
            Input.mousePosition = position;
        }

        /// <summary>Makes Resources.Load(path) answer this asset (prefabs are not written here).</summary>
        public static void RegisterAsset(string path, Object asset)
        {
            assets[path] = asset;
        }
    }
}
