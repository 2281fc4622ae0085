/*
 * Tab-separated user level rows indexed by level, with a lookup that clamps out-of-range levels.
 */
using UnityEngine;
using FileHelpers;

[DelimitedRecord("\t")]
[IgnoreFirst(1)]
[IgnoreEmptyLines]
[IgnoreCommentedLines("//")]
public class ConfigUserLevelItem
{
    public int level;
    public int expTotal;
    public int expNextToLevelUp;
    public int rewardRuby;
    public string rewardSong;
}


public class ConfigUserLevel : GConfigDataTable<ConfigUserLevelItem>
{
    public ConfigUserLevel()
        : base("ConfigUserLevel")
    { }

    protected override void OnDataLoaded()
    {
        RebuildIndexField<int>("level");
    }

    /// <summary>
    /// Below the first row's level becomes 1; above the last row's level becomes that level. With
    /// rows 1 to 50, level 0 gives row 1 and level 80 gives row 50. Needs at least one row; a
    /// throwing lookup returns null.
    /// </summary>
    public ConfigUserLevelItem GetConfigUserByLevel(int level)
    {
        if (level < records[0].level)
        {
            level = 1;
        }
        else if (level > GetMaxLevelInConfig())
        {
            level = GetMaxLevelInConfig();
        } 
       
        try
        {
            return FindRecordByIndex("level", level);
        }
        catch (System.Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Reads the last row, so rows must be in ascending level order.
    /// </summary>
    public int GetMaxLevelInConfig()
    {
        return records[records.Count - 1].level;
    }
}
