/*
 * Loads the version config that the other loaders compare against and stores it in
 * ConfigManager.ConfigGameVersion. It uses its own download timeout and keeps the base
 * CheckNeedDownload, which returns false.
 */
using Evvezo.Utils;
using UnityEngine;


public class LoadConfigVersion : LoadConfigBase
{
    public LoadConfigVersion()
    {
        resourceFile = "Configs/ConfigGameVersion";
        persistentFile = "c99sVeHUSa7";

        timeoutDownload = FileIODataConsts.DOWNLOAD_CONFIG_VERSION_TIME_OUT;
    }

    protected override bool LoadToConfigData(string data)
    {
        ConfigGameVersion configGameVersion = JsonUtility.FromJson<ConfigGameVersion>(data);
        if (configGameVersion != null)
        {
            Singleton<ConfigManager>.Instance.ConfigGameVersion = configGameVersion;
            return true;
        }
        return false;
    }
}
