/*
 * A component holding a key string and a MIDI key string.
 */
using UnityEngine;

public class GameKey : MonoBehaviour
{
    public string key;
    public string midiKey;
}
