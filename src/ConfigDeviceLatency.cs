/*
 * MonoBehaviour whose Start and Update callbacks are both empty.
 */
using UnityEngine;

public class ConfigDeviceLatency : MonoBehaviour
{

    void Start()
    {

    }

    void Update()
    {

    }
}
