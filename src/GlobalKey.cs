/*
 * Lazily fetches a GameKey component from a resource prefab and returns its key or midi key; both
 * getters share one cached field, so the first call loads it for both.
 */
using Evvezo.Utils;
using UnityEngine;
using UnityEngine.UI;

public class GlobalKey : SingletonMono<GlobalKey>
{
    public GameKey gamekey;
    public string GetGlobalKey()
    {
        if (gamekey == null)
        {
            // The component is read from the prefab asset without instantiating it; if the asset
            // is absent, gamekey stays null and the return line throws.
            GameObject prefab = Resources.Load("GameKey") as GameObject;
            if (prefab != null)
            {
                gamekey = prefab.GetComponent<GameKey>();
            }
        }
        return gamekey.key;
    }
    public string GetMidiKey()
    {
        if (gamekey == null)
        {
            GameObject prefab = Resources.Load("GameKey") as GameObject;
            if (prefab != null)
            {
                gamekey = prefab.GetComponent<GameKey>();
            }
        }
        return gamekey.midiKey;
    }
}
