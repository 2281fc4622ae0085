/*
 * Holds shared string and number constants for config loading, local caching and downloads; the
 * class only has const members, so it keeps no state.
 */
using System.Diagnostics.Contracts;

namespace Evvezo.Utils
{
    public class FileIODataConsts
    {
        /// <summary>
        /// Resources-relative paths of the bundled config assets, one for each config kind.
        /// </summary>
        public const string RESOURCE_CONFIG_VERSION = "Configs/ConfigGameVersion";
        public const string RESOURCE_CONFIG_GAME_SETTING = "Configs/ConfigGameSetting";
        public const string RESOURCE_CONFIG_LOCALIZATION = "Configs/ConfigLocalization";
        public const string RESOURCE_CONFIG_SONG_DATA = "Configs/ConfigSongData";
        public const string RESOURCE_CONFIG_USER_UPLOAD_SONG_DATA = "Configs/ConfigUserUploadedSongData";
        public const string RESOURCE_CONFIG_USER_LEVEL = "Configs/ConfigUserLevel";
        public const string RESOURCE_CONFIG_BEAT_DATA = "Configs/ConfigBeatData";
        public const string RESOURCE_CONFIG_LATENCY = "Configs/ConfigLatency";
        public const string RESOURCE_CONFIG_IAP = "Configs/ConfigIapData";

        /// <summary>
        /// File names of the locally cached config copies, used exactly as written; renaming one
        /// makes earlier saved files unreachable under the new name.
        /// </summary>
        public const string FILE_LOCAL_CONFIG_SONGDATA = "c591ss1aFa26";
        public const string FILE_LOCAL_CONFIG_USER_UPLOADED_SONGDATA = "c6453ds1eFa26";
        public const string FILE_LOCAL_CONFIG_BEATDATA = "cAd3caB213";
        public const string FILE_LOCAL_CONFIG_LEVEL = "c652leHJ6a3";
        public const string FILE_LOCAL_CONFIG_VERSION = "c99sVeHUSa7";
        public const string FILE_LOCAL_CONFIG_GAME_SETTING = "c65sGa76CCa4";
        public const string FILE_LOCAL_CONFIG_LOCALIZATION = "cR3sLoHuCzb6";
        public const string FILE_LOCAL_CONFIG_IAP = "cR2sLoHnjs4";

        /// <summary>
        /// File name for the user profile data, used as written.
        /// </summary>
        public const string USER_DATA_PROFILE = "p124cc2";

        /// <summary>
        /// Key strings named per config kind, plus entries for the local song cache and the game
        /// version.
        /// </summary>
        public const string PREF_INDEX_CONFIG_GAME_SETTING = "Pref_Index_GameSetting";
        public const string PREF_INDEX_CONFIG_LOCALIZATION = "Pref_Index_Localization";
        public const string PREF_INDEX_CONFIG_SONG_DATA = "Pref_Index_SongData";
        public const string PREF_INDEX_CONFIG_BEAT_DATA = "Pref_Index_BeatData";
        public const string PREF_INDEX_CONFIG_USER_LEVEL = "Pref_Index_UserLevel";
        public const string PREF_INDEX_CONFIG_IAP = "Pref_Index_Iap";
        public const string PREF_CACHE_LOCAL_SONG = "Pref_Cache_Local_Song3";
        public const string PREF_CACHE_GAME_VERSION = "Pref_Cache_Version";
        /// <summary>
        /// Folder name for cached downloaded songs.
        /// </summary>
        public const string LOCAL_CACHE_FOLDER_SONG = "DownloadSongCache";

        /// <summary>
        /// Download limits: float time-outs and an integer retry count; the in-game file time-out
        /// (90) is three times the normal file time-out (30).
        /// </summary>
        public const float DOWNLOAD_CONFIG_VERSION_TIME_OUT = 8f;
        public const float DOWNLOAD_FILE_TIME_OUT = 30f;
        public const int DOWNLOAD_FILE_MAX_RETRY = 2;
        public const float DOWNLOAD_FILE_IN_GAME_TIME_OUT = 90f;
    }
}
