/*
 * Loads the localization table into ConfigManager.ConfigLocalization through
 * ConfigManager.LoadDataConfigFromString. It stores ConfigGameVersion.version_localization in
 * PlayerPrefs whenever the resource or a download is written to the cache file, so the version
 * config must be loaded first.
 */
using System;
using Evvezo.Utils;
using UnityEngine;

public class LoadConfigLocalization : LoadConfigBase
{
    public LoadConfigLocalization()
    {
        resourceFile = "Configs/ConfigLocalization";
        persistentFile = "cR3sLoHuCzb6";
    }
    protected override bool LoadToConfigData(string data)
    {
        ConfigLocalization result = new ConfigLocalization();
        // The helper fills result by reference; the load counts as failed only if it leaves null
        // behind.
        Singleton<ConfigManager>.instance.LoadDataConfigFromString<ConfigLocalization>(ref result, data);
        if (result != null)
        {
            Singleton<ConfigManager>.instance.ConfigLocalization = result;
            return true;
        }
        return false;
    }
    protected override void CachePrefByResource()
    {
        PlayerPrefs.SetInt("Pref_Index_Localization", Singleton<ConfigManager>.Instance.ConfigGameVersion.version_localization);
    }
    protected override void CachePrefAfterDownloadSuccess()
    {
        PlayerPrefs.SetInt("Pref_Index_Localization", Singleton<ConfigManager>.Instance.ConfigGameVersion.version_localization);
    }


    public override bool CheckNeedDownload()
    {
        // The pref defaults to -1 when absent, so a fresh install asks for a download unless -1
        // matches the current version; a null or empty table also asks for one.
        int versionInPref = PlayerPrefs.GetInt("Pref_Index_Localization", -1);
        if (versionInPref != Singleton<ConfigManager>.Instance.ConfigGameVersion.version_localization)
        {
            return true;
        }
        if (Singleton<ConfigManager>.Instance.ConfigLocalization == null ||
            Singleton<ConfigManager>.Instance.ConfigLocalization.records.Count < 1)
        {
            return true;
        }
        return false;
    }
}
