/*
 * Maps an audio buffer size and Android API level to a latency value by linear interpolation over
 * tab-separated rows, assuming they are in ascending buffer order.
 */
using UnityEngine;
using FileHelpers;

[DelimitedRecord("\t")]
[IgnoreFirst(1)]
[IgnoreEmptyLines]
[IgnoreCommentedLines("//")]
public class ConfigLatencyItem
{
    public int id;
    public int buffer;
    /// <summary>
    /// GetLatency reads api23AndHigher when api is 23 or more, apiBelow23 otherwise.
    /// </summary>
    public float api23AndHigher;
    public float apiBelow23;
}


public class ConfigLatency : GConfigDataTable<ConfigLatencyItem>
{
    public ConfigLatency()
        : base("ConfigLatency")
    { }

    protected override void OnDataLoaded()
    {
        RebuildIndexField<int>("id");
    }

    /// <summary>
    /// Picks the first row with buffer at least bufferSize, or the last row; row 0 is returned as
    /// is, otherwise the value is interpolated from the row before. Example: rows 256→40 and
    /// 512→60, bufferSize 384 gives ratio 0.5 and 50; bufferSize 1024 gives ratio 3 and 100. Needs
    /// at least one row.
    /// </summary>
    public float GetLatency(int api, int bufferSize)
    {
        int y = 0;
        for (int i = 0; i < records.Count; i++)
        {
            if (records[i].buffer >= bufferSize)
            {
                y = i;
                break;
            }
            y = i;
        }
        if (y == 0)
        {
            if (api >= 23)
            {
                return records[0].api23AndHigher;
            }
            else
            {
                return records[0].apiBelow23;
            }
        }
        else
        {
            float ratio = (bufferSize - records[y - 1].buffer) * 1f / (records[y].buffer - records[y - 1].buffer);
            if (api >= 23)
            {
                return (records[y].api23AndHigher - records[y - 1].api23AndHigher) * ratio + records[y - 1].api23AndHigher;
            }
            else
            {
                return (records[y].apiBelow23 - records[y - 1].apiBelow23) * ratio + records[y - 1].apiBelow23;
            }
        }
    }
}
