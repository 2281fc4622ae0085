/*
 * Game-setting loader. It parses the JSON with JsonUtility into ConfigManager.ConfigGameSetting
 * and stores ConfigGameVersion.version_game_config under its own PlayerPrefs key, so the version
 * config must be loaded before caching or checking.
 */
using UnityEngine;
using Evvezo.Utils;

/// <summary>
/// Load config game setting, contains In-app, ads...
/// </summary>
public class LoadConfigGameSetting : LoadConfigBase
{

    public LoadConfigGameSetting()
    {
        resourceFile = "Configs/ConfigGameSetting";
        persistentFile = "c65sGa76CCa4";
    }

    protected override bool LoadToConfigData(string data)
    {
        ConfigGameSetting configGameSetting = JsonUtility.FromJson<ConfigGameSetting>(data);
        if (configGameSetting != null)
        {
            Singleton<ConfigManager>.Instance.ConfigGameSetting = configGameSetting;
            return true;
        }
        else
        {
            return false;
        }
    }

    protected override void CachePrefByResource()
    {
        PlayerPrefs.SetInt("Pref_Index_GameSetting", Singleton<ConfigManager>.Instance.ConfigGameVersion.version_game_config);
    }

    protected override void CachePrefAfterDownloadSuccess()
    {
        PlayerPrefs.SetInt("Pref_Index_GameSetting", Singleton<ConfigManager>.Instance.ConfigGameVersion.version_game_config);
    }

    public override bool CheckNeedDownload()
    {
        // A missing key reads as -1, so a first run asks for a download unless the current version
        // is also -1; after that, a non-null setting is enough.
        int versionInPref = PlayerPrefs.GetInt("Pref_Index_GameSetting", -1);
        if(versionInPref != Singleton<ConfigManager>.Instance.ConfigGameVersion.version_game_config)
        {
            return true;
        }

        if(Singleton<ConfigManager>.Instance.ConfigGameSetting == null)
        {
            return true;
        }

        return false;
    }
}
