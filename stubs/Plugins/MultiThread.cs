// Stand-in for the MultiThread coroutine plugin: runs a coroutine's body on a worker thread.
using System.Collections;
using System.Threading.Tasks;
using UnityEngine;

namespace MultiThread
{
    public static class MultiThreadExtensions
    {
        /// <summary>Steps the routine to its end on another thread; what it yields is ignored.</summary>
        public static Task StartCoroutineAsync(this MonoBehaviour behaviour, IEnumerator routine)
        {
            return Task.Run(() =>
            {
                while (routine.MoveNext())
                {
                }
            });
        }
    }
}
