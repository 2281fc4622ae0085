/*
 * Sends development log messages to the Unity console through one static method.
 */
using UnityEngine;

internal class Development
{
    public static void Log(string s)
    {
        Debug.Log(s);
    }
}
