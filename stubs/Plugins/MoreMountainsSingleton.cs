// Stand-in for MoreMountains.Tools' Singleton: one component of a kind, found in the scene or made,
// as the game's own SingletonMono.
using UnityEngine;

namespace MoreMountains.Tools
{
    public class Singleton<T> : Evvezo.Utils.SingletonMono<T> where T : MonoBehaviour
    {
    }
}
