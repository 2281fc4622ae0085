/*
 * Tests ConfigManager and the boot sequence that loads configs. On a first start the tables come
 * from bundled resources, and each one is then written as an encoded cache that later InitLocal
 * calls prefer. Tables can also come from a small HTTP server on the loopback address, whose
 * version file decides which tables are downloaded. The server records every requested path, so
 * tests can assert exactly what a start fetched. The remaining tests check lookups in the loaded
 * tables: latency, localized text, songs, user levels and IAP products.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading;
using Evvezo.Utils;
using UnityEngine;
using Xunit;

public class ConfigTests : SceneTest
{
    static ConfigManager Configs
    {
        get { return Singleton<ConfigManager>.Instance; }
    }

    static readonly string[] cacheFiles =
    {
        FileIODataConsts.FILE_LOCAL_CONFIG_VERSION, FileIODataConsts.FILE_LOCAL_CONFIG_GAME_SETTING,
        FileIODataConsts.FILE_LOCAL_CONFIG_LOCALIZATION, FileIODataConsts.FILE_LOCAL_CONFIG_SONGDATA,
        FileIODataConsts.FILE_LOCAL_CONFIG_LEVEL, FileIODataConsts.FILE_LOCAL_CONFIG_IAP,
    };

    /// <summary>
    /// A cache file counts as written only when it exists and decoding its contents gives text
    /// different from the raw contents.
    /// </summary>
    static bool CacheWritten(string file)
    {
        string path = FileUtilities.GetWritablePath(file);
        return File.Exists(path) && FileUtilities.DecodeData(File.ReadAllText(path)) != File.ReadAllText(path);
    }

    [Fact]
    public void FirstStartLoadsResourcesAndWritesEncryptedCacheThatTheNextStartReads()
    {
        Configs.InitLocal();
        Assert.Equal(1, Configs.ConfigGameVersion.version_song_data);
        Assert.NotNull(Configs.ConfigGameSetting);
        // The bundled resources hold 4 songs, 5 user levels, 5 IAP products and 2 localization
        // records.
        Assert.Equal(new[] { 4, 5, 5, 2 }, new[] { Configs.ConfigSong.count, Configs.ConfigLevel.count, Configs.ConfigIAPData.count, Configs.ConfigLocalization.count });
        // Caches are written on later frames, so the test steps until all six files are encoded on
        // disk. The stored song-data index then matches version 1.
        StepUntil(() => cacheFiles.All(CacheWritten));
        Assert.Equal(1, PlayerPrefs.GetInt(FileIODataConsts.PREF_INDEX_CONFIG_SONG_DATA, -1));

        string songCache = FileUtilities.GetWritablePath(FileIODataConsts.FILE_LOCAL_CONFIG_SONGDATA);
        // Replacing the song cache with one encoded record shows that InitLocal reads the cache
        // instead of the resources.
        File.WriteAllText(songCache, FileUtilities.EncodeData("id\tlevelUnlock\ncached\t1\n"));
        Configs.InitLocal();
        Assert.Equal("cached", Configs.ConfigSong.records.Single().id);

        // Deleting the cache brings back the 4 bundled songs.
        new LoadConfigSongData().ClearCacheFile();
        Assert.False(File.Exists(songCache));
        Configs.InitLocal();
        Assert.Equal(4, Configs.ConfigSong.count);
    }

    /// <summary>A config server on 127.0.0.1 that counts the requests for each path; unknown paths answer 404.</summary>
    sealed class ConfigServer : IDisposable
    {
        readonly HttpListener listener = new HttpListener();
        public readonly Dictionary<string, string> files = new Dictionary<string, string>();
        public readonly List<string> requests = new List<string>();
        public readonly string url;

        /// <summary>
        /// Finds a free port by letting a TcpListener bind port 0 and reading the port it got, then
        /// stops it. It then serves that URL with HttpListener on a background thread, so each test
        /// gets its own server.
        /// </summary>
        public ConfigServer()
        {
            TcpListener probe = new TcpListener(IPAddress.Loopback, 0);
            probe.Start();
            url = "http://127.0.0.1:" + ((IPEndPoint)probe.LocalEndpoint).Port + "/";
            probe.Stop();
            listener.Prefixes.Add(url);
            listener.Start();
            new Thread(Serve) { IsBackground = true }.Start();
        }

        /// <summary>
        /// Answers one request at a time until the listener closes. GetContext throws once Dispose
        /// closes it, and that ends the thread. Paths are recorded without the leading slash, and
        /// the body is either the file text or "missing".
        /// </summary>
        void Serve()
        {
            while (listener.IsListening)
            {
                HttpListenerContext context;
                try
                {
                    context = listener.GetContext();
                }
                catch (Exception)
                {
                    return;
                }
                string path = context.Request.Url.AbsolutePath.TrimStart('/');
                string body;
                lock (requests)
                    requests.Add(path);
                context.Response.StatusCode = files.TryGetValue(path, out body) ? 200 : 404;
                byte[] bytes = Encoding.UTF8.GetBytes(body ?? "missing");
                context.Response.OutputStream.Write(bytes, 0, bytes.Length);
                context.Response.Close();
            }
        }

        /// <summary>
        /// Closing the listener is what stops Serve.
        /// </summary>
        public void Dispose()
        {
            listener.Close();
        }
    }

    /// <summary>
    /// Starts from a fresh engine with the test's data folder and builds the boot scene pointed at
    /// the given version link. It then steps until the transition animator has received HideEffect,
    /// which marks the end of loading. It always returns true.
    /// </summary>
    bool RunBootScene(string link)
    {
        EngineHost.Reset();
        EngineHost.SetPersistentDataPath(dataPath);
        BootScene.Build(link);
        Animator transition = UnityEngine.Object.FindObjectOfType<TransitionController>().transitionAnimator;
        StepUntil(() => transition.triggers.Contains("HideEffect"));
        return true;
    }

    [Fact]
    public void StartDownloadsOnlyChangedConfigsCachesThemAndNextStartDownloadsNothing()
    {
        using (ConfigServer server = new ConfigServer())
        {
            // Only the song-data version (2) is above the local versions (1), so songs.tsv, from
            // the link in the version file, must be the only table downloaded.
            server.files["version.json"] = "{\"version_game_config\":1,\"version_localization\":1,\"version_song_data\":2,"
                + "\"version_user_level\":1,\"version_iap_version\":1,\"link_song_data\":\"" + server.url + "songs.tsv\"}";
            server.files["songs.tsv"] = "id\tlevelUnlock\nserver_song\t1\n";
            RunBootScene(server.url + "version.json");
            Assert.Equal(new[] { "version.json", "songs.tsv" }, server.requests);
            Assert.Equal("server_song", Configs.ConfigSong.records.Single().id);
            // The saved song-data index follows the downloaded version.
            Assert.Equal(2, PlayerPrefs.GetInt(FileIODataConsts.PREF_INDEX_CONFIG_SONG_DATA));
            StepUntil(() => CacheWritten(FileIODataConsts.FILE_LOCAL_CONFIG_SONGDATA)
                && FileUtilities.DecodeData(File.ReadAllText(FileUtilities.GetWritablePath(FileIODataConsts.FILE_LOCAL_CONFIG_SONGDATA))).Contains("server_song"));

            server.requests.Clear();
            // On the second start the cached version already matches, so only version.json is
            // fetched.
            RunBootScene(server.url + "version.json");
            Assert.Equal(new[] { "version.json" }, server.requests);
            Assert.Equal("server_song", Configs.ConfigSong.records.Single().id);
        }
    }

    [Fact]
    public void ServerDownOrMissingKeepsLocalConfigsAndLoadingEnds()
    {
        using (ConfigServer server = new ConfigServer())
        {
            // With no files, every request gets a 404. The start makes three requests and keeps
            // the bundled tables and version 1.
            RunBootScene(server.url + "version.json");
            Assert.Equal(3, server.requests.Count);
            Assert.Equal(4, Configs.ConfigSong.count);
            Assert.Equal(1, Configs.ConfigGameVersion.version_song_data);

            server.files["version.json"] = "{\"version_game_config\":1,\"version_localization\":1,\"version_song_data\":5,"
                + "\"version_user_level\":1,\"version_iap_version\":1,\"link_song_data\":\"" + server.url + "gone.tsv\"}";
            // A newer version whose link gives a 404 leaves the songs and the saved index
            // unchanged.
            RunBootScene(server.url + "version.json");
            Assert.Equal(4, Configs.ConfigSong.count);
            Assert.Equal(1, PlayerPrefs.GetInt(FileIODataConsts.PREF_INDEX_CONFIG_SONG_DATA));

            // A table that downloads but has NaN in the levelUnlock column is not taken either.
            server.files["gone.tsv"] = "id\tlevelUnlock\nbroken\tNaN\n";
            RunBootScene(server.url + "version.json");
            Assert.Equal(4, Configs.ConfigSong.count);
        }
        // With the network marked unreachable, LoadFromInternet must report Failed through its
        // callback before it returns, since the assert comes right after the call.
        EngineHost.SetInternetReachability(NetworkReachability.NotReachable);
        LoadingConfigStatus status = LoadingConfigStatus.Success;
        new LoadConfigVersion().LoadFromInternet("http://127.0.0.1:1/", s => status = s, null);
        Assert.Equal(LoadingConfigStatus.Failed, status);
    }

    [Fact]
    public void LatencyFollowsTheDeviceSdkAndBufferSize()
    {
        // The shared buffer setting goes back to 256 before the asserts, so a failing assert
        // cannot leave 384 for other tests. 384 frames at the device SDK gives 0.055 s. SDK 22
        // gives 0.12 s with 512 frames and 0.05 s with 64 frames.
        com.unity3d.player.UnityPlayer.AudioService.framesPerBuffer = "384";
        float latency = Configs.ConfigLatency.GetLatency(MobileNativeService.Instance.GetAndroidSDKVersion(), MobileNativeService.Instance.GetBufferSize());
        com.unity3d.player.UnityPlayer.AudioService.framesPerBuffer = "256";
        Assert.Equal(0.055f, latency, 4);
        Assert.Equal(0.12f, Configs.ConfigLatency.GetLatency(22, 512), 4);
        Assert.Equal(0.05f, Configs.ConfigLatency.GetLatency(22, 64), 4);
    }

    [Fact]
    public void LocalizedTextFollowsTheChosenLanguageAcrossRuns()
    {
        Configs.InitLocal();
        Assert.Equal("Loading", Configs.ConfigLocalization.GetTextByID(2));
        Configs.ConfigLocalization.SetGameLanguage(GameLanguage.german);
        Assert.Equal("Laden", Configs.ConfigLocalization.GetTextByID(2));
        // The chosen language survives a new InitLocal. An unknown id gives the id wrapped in
        // dashes and a null item.
        Configs.InitLocal();
        Assert.Equal("Laden", Configs.ConfigLocalization.GetTextByID(2));
        Assert.Equal("-99-", Configs.ConfigLocalization.GetTextByID(99));
        Assert.Null(Configs.ConfigLocalization.GetConfigLocalizationItem(99));
    }

    [Fact]
    public void SongCatalogueFindsSongsByIdAndUnlockLevel()
    {
        Configs.InitLocal();
        Assert.Equal(2, Configs.ConfigSong.GetSongDataById("song_003").levelUnlock);
        // Level 1 gives the two songs that unlock at 1, in table order. Level 9 gives none even
        // though song_003 unlocks at 2, so the lookup does not collect every song up to the given
        // level.
        Assert.Equal(new[] { "song_001", "song_002" }, Configs.ConfigSong.GetUnlockSongsByLevel(1).Select(s => s.id));
        Assert.Empty(Configs.ConfigSong.GetUnlockSongsByLevel(9));
        Assert.Null(Configs.ConfigSong.GetSongDataById("none"));
    }

    [Fact]
    public void UserLevelTableClampsTheLevel()
    {
        Configs.InitLocal();
        Assert.Equal(200, Configs.ConfigLevel.GetConfigUserByLevel(2).expNextToLevelUp);
        // Levels below 1 clamp to the first row, and levels above the table clamp to the last row,
        // level 5.
        Assert.Equal(1, Configs.ConfigLevel.GetConfigUserByLevel(0).level);
        Assert.Equal(5, Configs.ConfigLevel.GetConfigUserByLevel(99).level);
        Assert.Equal(5, Configs.ConfigLevel.GetMaxLevelInConfig());
    }

    [Fact]
    public void IapProductsAreSortedByTypeAndAnUnknownTypeIsLogged()
    {
        Configs.InitLocal();
        ConfigIAPData iap = Configs.ConfigIAPData;
        // Products are split by their type column into consumable, non-consumable and subscription
        // lists.
        Assert.Equal(new[] { "com.example.padgame.removeads" }, iap.consumableProductIDs);
        Assert.Equal(new[] { "com.example.padgame.unlockall" }, iap.nonConsumableProductIDs);
        Assert.Equal(3, iap.subscriptionProductIDs.Count);

        ConfigIAPData odd = new ConfigIAPData();
        // A product with the unknown type 7 is still kept in iapDataList, but it is logged.
        Configs.LoadDataConfigFromString(ref odd, "productID\ttype\tDiscount\nodd.product\t7\t0\n");
        Assert.Single(odd.iapDataList);
        Assert.Contains("CAN NOT DEFINE TYPE IAP OF PRODUCT ID odd.product", Log);
    }
}
