using Evvezo.Utils;
using UnityEngine;


public class LoadConfigVersion : LoadConfigBase
{
    public LoadConfigVersion()
    {
        resourceFile = "Configs/ConfigGameVersion";
        persistentFile = "c99sVeHUSa7";

        timeoutDownload = 8f;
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
