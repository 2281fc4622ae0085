/*
 * Tab-separated song row of an id and an unlock level; the header line is skipped.
 */
using FileHelpers;

[DelimitedRecord("\t")]
[IgnoreFirst(1)]
[IgnoreEmptyLines]
[IgnoreCommentedLines("//")]
public class ConfigSongItem
{
    public string id;
    public int levelUnlock;
}
