/*
 * Singleton that holds the game's config tables and offers get/set access to each. Tables are
 * built through IConfigDataTable's BeginLoadAppend, load and EndLoadAppend calls, in that order,
 * while InitLocal runs one loader per table from local data. Only the latency table loads itself,
 * on first read, from a Resources text asset. Song data can be replaced from a string and dropped
 * with UnLoad.
 */
using UnityEngine;
using Evvezo.Utils;
using System;
using Evvezo.MagicPad;

public class ConfigManager : Singleton<ConfigManager>
{
    ConfigSongData configSongData;

    ConfigIAPData configIAPData;

    ConfigUserLevel configUserLevel;

    ConfigLocalization configLocalization;

    ConfigGameVersion configGameVersion;

    ConfigGameSetting configSetting;

    ConfigLatency configlatency;

    public ConfigSongData ConfigSong
    {
        get
        {
            return configSongData;
        }
        set
        {
            configSongData = value;
        }
    }

    public ConfigIAPData ConfigIAPData
    {
        get
        {
            return configIAPData;
        }
        set
        {
            configIAPData = value;
        }
    }

    public ConfigUserLevel ConfigLevel
    {
        get
        {
            return configUserLevel;
        }
        set
        {
            configUserLevel = value;
        }
    }

    public ConfigLocalization ConfigLocalization
    {
        get
        {
            return configLocalization;
        }
        set
        {
            configLocalization = value;
        }
    }

    public ConfigGameVersion ConfigGameVersion
    {
        get
        {
            return configGameVersion;
        }
        set
        {
            configGameVersion = value;
        }
    }

    public ConfigGameSetting ConfigGameSetting
    {
        get
        {
            return configSetting;
        }
        set
        {
            configSetting = value;
        }
    }

    /// <summary>
    /// Loads Configs/ConfigLatency from Resources on first access only; after that the stored table
    /// is returned, including one left behind by a failed load.
    /// </summary>
    public ConfigLatency ConfigLatency
    {
        get
        {
            if (configlatency == null)
            {
                TextAsset configtext = Resources.Load("Configs/ConfigLatency") as TextAsset;
                LoadDataConfigFromString(ref configlatency, configtext.text);
            }
            return configlatency;
        }
    }
    
    public void CheckFirstTime()
    {
    }

    /// <summary>
    /// Builds the table only if it is still null, appending each data path in order between
    /// BeginLoadAppend and EndLoadAppend; errors are logged with the table name.
    /// </summary>
    private void LoadDataConfig<TConfigTable>(ref TConfigTable configTable, params string[] dataPaths)
        where TConfigTable : IConfigDataTable, new()
    {
        try
        {
            if (configTable == null)
            {
                configTable = new TConfigTable();
                configTable.BeginLoadAppend();
                foreach (string dataPath in dataPaths)
                {
                    configTable.LoadFromAssetPath(dataPath);
                }
                configTable.EndLoadAppend();
            }
        }
        catch(Exception ex)
        {
            Debug.LogError(configTable.GetName() + "," + ex.Message);
        }
    }

    /// <summary>
    /// Always replaces configTable with a new table, even if one exists. The new table is assigned
    /// before loading, so after an exception the caller keeps a partly loaded table and only a log
    /// line reports it.
    /// </summary>
    public void LoadDataConfigFromString<TConfigTable>(ref TConfigTable configTable, string data)
    where TConfigTable : IConfigDataTable, new()
    {
        try
        {
            configTable = new TConfigTable();
            configTable.BeginLoadAppend();
            configTable.LoadFromString(data);
            configTable.EndLoadAppend();
        }
        catch (Exception ex)
        {
            Debug.LogError(configTable.GetName() + "," + ex.Message);
        }
    }

    /// <summary>
    /// Calls LoadFromLocal(true) on a new loader for the version, game setting, localization, song
    /// data, level and IAP tables, in that order.
    /// </summary>
    public void InitLocal()
    {
        new LoadConfigVersion().LoadFromLocal(true);
        new LoadConfigGameSetting().LoadFromLocal(true);
        new LoadConfigLocalization().LoadFromLocal(true);
        new LoadConfigSongData().LoadFromLocal(true);
        new LoadConfigLevel().LoadFromLocal(true);
        new LoadConfigIap().LoadFromLocal(true);
    }

    /// <summary>
    /// Init song data from string.
    /// </summary>
    /// <param name="data">Data.</param>
    public void InitSongDataFromString(string data)
    {
        // Unlike LoadDataConfigFromString, a parse error leaves configSongData null, so readers of
        // ConfigSong must handle null.
        try
        {
            configSongData = new ConfigSongData();
            configSongData.BeginLoadAppend();
            configSongData.LoadFromString(data);
            configSongData.EndLoadAppend();
        }
        catch (Exception ex)
        {
            Debug.LogError("Parse Congfig Error:" + ex.Message);
            configSongData = null;
        }
    }

    /// <summary>
    /// Drops only the song table; all other tables stay loaded.
    /// </summary>
    public void UnLoad()
    {
        configSongData = null;
    }
}
