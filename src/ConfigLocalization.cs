/*
 * Loads tab-separated text rows, one column per language, and returns the text for an id in the
 * current language. The language is read from PlayerPrefs when data loads and written back there
 * by SetGameLanguage.
 */
using UnityEngine;
using FileHelpers;

[DelimitedRecord("\t")]
[IgnoreFirst(1)]
[IgnoreEmptyLines]
[IgnoreCommentedLines("//")]
public class ConfigLocalizationItem
{
    public int id;
    public string english;
    public string vietnamese;
    public string russian;
    public string japanese;
    public string spanish;
    public string german;
    public string french;
    public string italian;
    public string korean;
    public string chineseSimplified;
    public string chineseTraditional;
    public string indonesian;
    public string turkish;
    public string portuguese;
}


public class ConfigLocalization : GConfigDataTable<ConfigLocalizationItem>
{
    /// <summary>
    /// English until OnDataLoaded reads the cached choice.
    /// </summary>
    GameLanguage language = GameLanguage.english;

    public ConfigLocalization() : base("ConfigLocalization")
    { }

    protected override void OnDataLoaded()
    {
        RebuildIndexField<int>("id");
        int languageLocal = PlayerPrefs.GetInt("Pref_Cache_Language", 1);
        // Stored values outside 1 to 14 fall back to 1; for example, a cached 0 or 20 becomes 1.
        if (languageLocal < 1 || languageLocal > 14)
            languageLocal = 1;
        language = (GameLanguage)languageLocal;
    }

    /// <summary>
    /// Returns null when the lookup throws, instead of passing the exception on.
    /// </summary>
    public ConfigLocalizationItem GetConfigLocalizationItem(int id)
    {
        try
        {
            return FindRecordByIndex("id", id);
        }
        catch (System.Exception)
        {
            return null;
        }
    }

    /// <summary>
    /// Returns the column for the current language, English for any language not listed. Only a
    /// null record gives the "-id-" marker, for example "-42-" for id 42; exceptions from
    /// FindRecordByIndex are not caught here.
    /// </summary>
    public string GetTextByID(int id)
    {
        ConfigLocalizationItem obj = FindRecordByIndex("id", id);
        if (obj != null)
        {
            switch (language)
            {
                case GameLanguage.english:
                    return obj.english;
                case GameLanguage.vietnamese:
                    return obj.vietnamese;
                case GameLanguage.japanese:
                    return obj.japanese;
                case GameLanguage.russian:
                    return obj.russian;
                case GameLanguage.spanish:
                    return obj.spanish;
                case GameLanguage.german:
                    return obj.german;
                case GameLanguage.french:
                    return obj.french;
                case GameLanguage.italian:
                    return obj.italian;
                case GameLanguage.korean:
                    return obj.korean;
                case GameLanguage.chineseSimplified:
                    return obj.chineseSimplified;
                case GameLanguage.chineseTraditional:
                    return obj.chineseTraditional;
                case GameLanguage.indonesian:
                    return obj.indonesian;
                case GameLanguage.turkish:
                    return obj.turkish;
                case GameLanguage.portuguese:
                    return obj.portuguese;
                default:
                    return obj.english;
            }
        }
        return "-" + id + "-";
    }

    /// <summary>
    /// Takes effect at once for GetTextByID and stores the enum's integer value under the key
    /// OnDataLoaded reads.
    /// </summary>
    public void SetGameLanguage(GameLanguage language)
    {
        this.language = language;
        PlayerPrefs.SetInt("Pref_Cache_Language", (int)language);
    }
}
