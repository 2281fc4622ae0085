// Stand-in for the Android Java side that AndroidJavaClass reaches: the C# full type names are
// the Java class names (com.evvezo.utils.CustomFileDataInfo, com.unity3d.player.UnityPlayer).
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

namespace com.evvezo.utils
{
    public class CustomFileDataInfo
    {
        /// <summary>The device's Android API level; the host may set it.</summary>
        public static int sdkVersion = 28;
        static HashSet<string> granted = new HashSet<string>();

        [Serializable]
        public class FileData
        {
            public string path;
            public string name;
            public long size;
        }

        public static int CheckPermissionFromUnity(string permission)
        {
            return granted.Contains(permission) ? 0 : -1;
        }

        public static void RequestPermissionFromUnity(string permissions)
        {
            foreach (string permission in permissions.Split(new char[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                granted.Add(permission);
            }
        }

        public static string GetTempolaryCachePathFromUnity()
        {
            Directory.CreateDirectory(Application.temporaryCachePath);
            return Application.temporaryCachePath;
        }

        public static string GetFullExternalPathFromUnity(string folder)
        {
            string path = Path.Combine(Application.persistentDataPath, folder);
            Directory.CreateDirectory(path);
            return path;
        }

        public static int GetCurrentSDKVersion()
        {
            return sdkVersion;
        }

        public static string GetFileInfoFromUnity(string filePath, bool isLocal, string songName)
        {
            string fullPath = isLocal ? Path.Combine(Application.streamingAssetsPath, filePath) : filePath;
            FileData data = new FileData();
            data.path = fullPath;
            data.name = songName;
            data.size = File.Exists(fullPath) ? new FileInfo(fullPath).Length : 0;
            return JsonUtility.ToJson(data);
        }

        public static void OpenAppInfoFromUnity()
        {
            Debug.Log("CustomFileDataInfo: open the app's settings screen");
        }
    }
}

namespace com.unity3d.player
{
    public class UnityPlayer
    {
        public static Activity currentActivity = new Activity();

        public class Activity
        {
            public object getSystemService(string name)
            {
                // Any name but "audio" gives null in this stub, while Android's getSystemService
                // returns the matching system service for each known name.
                return name == "audio" ? new AudioService() : null;
            }
        }

        public class AudioService
        {
            /// <summary>The output frames per buffer the device reports; the host may set it.</summary>
            public static string framesPerBuffer = "256";

            public string getProperty(string name)
            {
                // This returns the settable framesPerBuffer field, while Android's
                // AudioManager.getProperty reports the buffer size the device's audio hardware
                // uses.
                return name == "android.media.property.OUTPUT_FRAMES_PER_BUFFER" ? framesPerBuffer : null;
            }
        }
    }
}
