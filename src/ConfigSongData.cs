/*
 * Table of ConfigSongItem records indexed by string id, with lookups by id and by unlock level.
 */
using System.Collections.Generic;
using Evvezo.MagicPad;

public class ConfigSongData : GConfigDataTable<ConfigSongItem>
{
    public ConfigSongData()
        : base("ConfigSongData")
    { }

    protected override void OnDataLoaded()
    {
        RebuildIndexField<string>("id");
    }

    /// <summary>
    /// Public way to rebuild the id index, for example after records change outside a load.
    /// </summary>
    public void RebuildIdIndex()
    {
        OnDataLoaded();
    }

    /// <summary>
    /// Returns an empty list rather than null when no song matches the level.
    /// </summary>
    public List<ConfigSongItem> GetUnlockSongsByLevel(int level)
    {
        var songList = FindRecordsByIndex("levelUnlock", level);
        if (songList == null)
        {
            songList = new List<ConfigSongItem>();
        }
        return songList;
    }

    public ConfigSongItem GetSongDataById(string id)
    {
        return FindRecordByIndex("id", id);
    }
}
