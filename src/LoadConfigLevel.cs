/*
 * Loads the user-level table into ConfigManager.ConfigLevel through
 * ConfigManager.LoadDataConfigFromString and keeps ConfigGameVersion.version_user_level under
 * "Pref_Index_UserLevel"; AddExpLevel in the player model reads this table.
 */
using Evvezo.Utils;
using UnityEngine;

public class LoadConfigLevel : LoadConfigBase
{
    public LoadConfigLevel()
    {
        resourceFile = "Configs/ConfigUserLevel";
        persistentFile = "c652leHJ6a3";
    }
    protected override bool LoadToConfigData(string data)
    {
        ConfigUserLevel result = new ConfigUserLevel();
        Singleton<ConfigManager>.instance.LoadDataConfigFromString<ConfigUserLevel>(ref result, data);
        // Because result is created before the call, false comes back only if the helper replaced
        // it with null.
        if (result != null)
        {
            Singleton<ConfigManager>.instance.ConfigLevel = result;
            return true;
        }
        return false;
    }
    protected override void CachePrefByResource()
    {
        PlayerPrefs.SetInt("Pref_Index_UserLevel", Singleton<ConfigManager>.Instance.ConfigGameVersion.version_user_level);
    }
    protected override void CachePrefAfterDownloadSuccess()
    {
        PlayerPrefs.SetInt("Pref_Index_UserLevel", Singleton<ConfigManager>.Instance.ConfigGameVersion.version_user_level);
    }


    public override bool CheckNeedDownload()
    {
        // Example: stored 4 and current 5 gives true; stored 5 with an empty record list also
        // gives true; only a matching version with at least one record gives false.
        int versionInPref = PlayerPrefs.GetInt("Pref_Index_UserLevel", -1);
        if (versionInPref != Singleton<ConfigManager>.Instance.ConfigGameVersion.version_user_level)
        {
            return true;
        }
        if (Singleton<ConfigManager>.Instance.ConfigLevel == null ||
            Singleton<ConfigManager>.Instance.ConfigLevel.records.Count < 1)
        {
            return true;
        }
        return false;
    }
}
