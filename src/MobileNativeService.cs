/*
 * Wraps static calls into a native Android helper class for permission checks and requests, cache
 * and external paths, the SDK level, file details and opening the app settings screen. Every
 * method creates the Java class handle anew and stores it in javaClass before it calls.
 * GetBufferSize also asks the platform audio service for its output buffer size.
 */
using UnityEngine;
using System;

public class MobileNativeService : Evvezo.Utils.Singleton<MobileNativeService>
{
    AndroidJavaClass javaClass;
    /// <summary>
    /// Android permission names for the check and request methods; the last one is a permission
    /// group, not a single permission.
    /// </summary>
    public const string WRITE_EXTERNAL_STORAGE = "android.permission.WRITE_EXTERNAL_STORAGE";
    public const string READ_EXTERNAL_STORAGE = "android.permission.READ_EXTERNAL_STORAGE";
    public const string RECORD_AUDIO = "android.permission.RECORD_AUDIO";
    public const string ACCESS_FINE_LOCATION = "android.permission.ACCESS_FINE_LOCATION";
    public const string MICROPHONE = "android.permission-group.MICROPHONE";
    public AndroidPermissionStatus CheckAndroidPermistion(string permision)
    {
        javaClass = new AndroidJavaClass("com.evvezo.utils.CustomFileDataInfo");
        // The native int is cast directly to AndroidPermissionStatus, so its values must match
        // that enum's numbering.
        int result = javaClass.CallStatic<int>("CheckPermissionFromUnity", permision);
        return (AndroidPermissionStatus)result;
    }

    public void RequestAndroidPermision(string[] permisions)
    {
        string strPermisions = string.Empty;
        // Joins the names with semicolons and adds none at the end, e.g. [A, B] gives "A;B"; an
        // empty array sends an empty string.
        for (int i = 0; i < permisions.Length; i++)
        {
            strPermisions += permisions[i];
            if (i < permisions.Length - 1)
            {
                strPermisions += ";";
            }
        }
        javaClass = new AndroidJavaClass("com.evvezo.utils.CustomFileDataInfo");
        javaClass.CallStatic("RequestPermissionFromUnity", strPermisions);
    }

    public string GetTempolaryCachePath()
    {
        javaClass = new AndroidJavaClass("com.evvezo.utils.CustomFileDataInfo");
        return javaClass.CallStatic<string>("GetTempolaryCachePathFromUnity");
    }

    public string GetFullExternalPath(string folder)
    {
        Debug.LogError("GetFullExternalPath:" + folder);
        javaClass = new AndroidJavaClass("com.evvezo.utils.CustomFileDataInfo");
        return javaClass.CallStatic<string>("GetFullExternalPathFromUnity", folder);
    }

    public int GetAndroidSDKVersion()
    {
        javaClass = new AndroidJavaClass("com.evvezo.utils.CustomFileDataInfo");
        return javaClass.CallStatic<int>("GetCurrentSDKVersion");
    }

    public string GetFileInfoFromUnity(string filePath, bool isLocal, string songName)
    {
        javaClass = new AndroidJavaClass("com.evvezo.utils.CustomFileDataInfo");
        return javaClass.CallStatic<string>("GetFileInfoFromUnity", filePath, isLocal, songName);
    }

    public void GotoSetting()
    {
        Debug.Log("Call Native GotoSetting");

        javaClass = new AndroidJavaClass("com.evvezo.utils.CustomFileDataInfo");
        javaClass.CallStatic("OpenAppInfoFromUnity");
    }

    public int GetBufferSize()
    {
        // 512 frames is the result when the SDK level is below 17 or the property is missing.
        int bufferSizeInFrames = 512;

        int sdkVersion = GetAndroidSDKVersion();

        // The frames-per-buffer property is queried only on API level 17 or higher.
        if (sdkVersion >= 17)
        {
            AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer");
            AndroidJavaObject activity = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
            AndroidJavaObject audioManager = activity.Call<AndroidJavaObject>("getSystemService", "audio");
            String strFramesPerBuf = audioManager.Call<String>("getProperty", "android.media.property.OUTPUT_FRAMES_PER_BUFFER");
            if (strFramesPerBuf != null)
            {
                // TryParse sets bufferSizeInFrames to 0 when parsing fails, so a non-numeric value
                // returns 0, not 512.
                int.TryParse(strFramesPerBuf, out bufferSizeInFrames);
            }
        }

        return bufferSizeInFrames;
    }
}
