/// <summary>
/// Holds a download link and an integer version for each of five config tables: game config,
/// localization, user level, song data and IAP data.
/// </summary>
public class ConfigGameVersion
{
    public string link_game_config;
    public string link_game_localization;
    public string link_user_level;
    public string link_song_data;
    public string link_iap_data;

    public int version_game_config;
    public int version_localization;
    public int version_song_data;
    public int version_user_level;
    public int version_iap_version;

    /// <summary>
    /// Starts every version at 0; the link fields stay null until set.
    /// </summary>
    public ConfigGameVersion()
    {
        version_game_config = 0;
        version_localization = 0;
        version_song_data = 0;
        version_user_level = 0;
        version_iap_version = 0;
    }
}
