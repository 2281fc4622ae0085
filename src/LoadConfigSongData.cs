/*
 * Song-data loader. ConfigManager.InitSongDataFromString parses the text and sets ConfigSong
 * itself, and the load counts as a success only if ConfigSong then exists with count above zero.
 * Its version, ConfigGameVersion.version_song_data, is kept in PlayerPrefs.
 */
using UnityEngine;
using Evvezo.Utils;

/// <summary>
/// Load config data of song
/// </summary>
public class LoadConfigSongData : LoadConfigBase
{

    public LoadConfigSongData()
    {
        resourceFile = "Configs/ConfigSongData";
        persistentFile = "c591ss1aFa26";
    }

    protected override bool LoadToConfigData(string data)
    {
        Singleton<ConfigManager>.instance.InitSongDataFromString(data);
        if (Singleton<ConfigManager>.instance.ConfigSong != null &&
            Singleton<ConfigManager>.instance.ConfigSong.count > 0)
            return true;
        else
            return false;
    }

    protected override void CachePrefByResource()
    {
        PlayerPrefs.SetInt("Pref_Index_SongData", Singleton<ConfigManager>.Instance.ConfigGameVersion.version_song_data);
    }

    protected override void CachePrefAfterDownloadSuccess()
    {
        PlayerPrefs.SetInt("Pref_Index_SongData", Singleton<ConfigManager>.Instance.ConfigGameVersion.version_song_data);
    }

    public override bool CheckNeedDownload()
    {
        // A download is needed on a version mismatch (-1 if never stored) or when ConfigSong is
        // null or its records list is empty.
        int versionSongInPref = PlayerPrefs.GetInt("Pref_Index_SongData", -1);
        if (versionSongInPref != Singleton<ConfigManager>.Instance.ConfigGameVersion.version_song_data)
        {
            return true;
        }

        if (Singleton<ConfigManager>.Instance.ConfigSong == null ||
            Singleton<ConfigManager>.Instance.ConfigSong.records.Count < 1)
        {
            return true;
        }
        return false;
    }
}
