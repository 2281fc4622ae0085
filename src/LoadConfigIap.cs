/*
 * Loads the IAP config into ConfigManager.ConfigIAPData through
 * ConfigManager.LoadDataConfigFromString. After each cache write it stores
 * ConfigGameVersion.version_iap_version under "Pref_Index_Iap", so the version config must already
 * be loaded.
 */
using System;
using Evvezo.Utils;
using UnityEngine;

public class LoadConfigIap : LoadConfigBase
{
    public LoadConfigIap()
    {
        resourceFile = "Configs/ConfigIapData";
        persistentFile = "cR2sLoHnjs4";
    }

    protected override bool LoadToConfigData(string data)
    {
        ConfigIAPData result = new ConfigIAPData();
        Singleton<ConfigManager>.instance.LoadDataConfigFromString<ConfigIAPData>(ref result, data);
        // result starts non-null, so this returns false only if the helper set it to null.
        if (result != null)
        {
            Singleton<ConfigManager>.instance.ConfigIAPData = result;
            return true;
        }
        return false;
    }
    protected override void CachePrefByResource()
    {
        PlayerPrefs.SetInt("Pref_Index_Iap", Singleton<ConfigManager>.Instance.ConfigGameVersion.version_iap_version);
    }
    protected override void CachePrefAfterDownloadSuccess()
    {
        PlayerPrefs.SetInt("Pref_Index_Iap", Singleton<ConfigManager>.Instance.ConfigGameVersion.version_iap_version);
    }

    public override bool CheckNeedDownload()
    {
        // A download is needed when the stored version (-1 if absent) differs from the current
        // one, or when the data is missing or has no records.
        int versionInPref = PlayerPrefs.GetInt("Pref_Index_Iap", -1);
        if (versionInPref != Singleton<ConfigManager>.Instance.ConfigGameVersion.version_iap_version)
        {
            return true;
        }
        if (Singleton<ConfigManager>.Instance.ConfigIAPData == null ||
            Singleton<ConfigManager>.Instance.ConfigIAPData.records.Count < 1)
        {
            return true;
        }
        return false;
    }
}
