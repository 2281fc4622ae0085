/*
 * Exposes Unity's device unique identifier through a static property.
 */
using UnityEngine;

namespace Evvezo.Utils
{
    public class SystemHelper
    {
        public static string deviceUniqueID
        {
            get
            {
                return SystemInfo.deviceUniqueIdentifier;
            }
        }
    }
}
