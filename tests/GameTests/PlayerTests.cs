/*
 * Tests PlayerDataModel and the local-song cache model. The PlayerDataModel tests cover experience
 * and levels against the user-level table, best scores and stars, bought songs, and the save and
 * sync flags. The cache tests cover a list of song paths kept in PlayerPrefs.
 */
using System.Collections.Generic;
using Evvezo.Utils;
using UnityEngine;
using Xunit;

public class PlayerTests : SceneTest
{
    [Fact]
    public void AddExpLevelsUpOncePerCallAndAnnouncesIt()
    {
        // Loads the user-level table, which AddExpLevel reads.
        new LoadConfigLevel().LoadFromLocal(false);
        int announced = 0;
        SingletonMono<MessageBus>.Instance.Subscribe(MessageBusType.UserLevelChanged, m => announced++);
        PlayerDataModel player = new PlayerDataModel(1);

        // Each call returns the levels gained, and each level-up sends UserLevelChanged once, so
        // the four level-ups in this test give 4 announcements.
        Assert.Equal(new List<int> { 2 }, player.AddExpLevel(250));
        Assert.Equal(150, player.ExpNextLevel);
        Assert.Equal(1, announced);
        Assert.True(player.is_need_save && player.is_need_sync);

        // Even 1000 exp raises only one level per call.
        Assert.Equal(new List<int> { 3 }, player.AddExpLevel(1000));
        Assert.Equal(270, player.ExpNextLevel);
        Assert.Empty(player.AddExpLevel(0));
        Assert.Equal(new List<int> { 4 }, player.AddExpLevel(30));
        List<int> last = null;
        // Levelling into the last level runs on a thread joined with a 5 s limit, so a call that
        // never returns fails the test instead of hanging it.
        System.Threading.Thread levelling = new System.Threading.Thread(() => last = player.AddExpLevel(450)) { IsBackground = true };
        levelling.Start();
        Assert.True(levelling.Join(5000), "levelling into the last level did not return");
        Assert.Equal(new List<int> { 5 }, last);
        Assert.Empty(player.AddExpLevel(10));
        Assert.Equal(50, player.ExpNextLevel);
        Assert.Equal(4, announced);
    }

    [Fact]
    public void BestScoreAndStarsAreKeptOnlyWhenHigher()
    {
        PlayerDataModel player = new PlayerDataModel();
        Assert.True(player.UpdateSongDataScore("a", 100));
        Assert.True(player.UpdateSongDataStars("b", 2));
        Assert.True(player.AddSongBuy("s"));
        Assert.False(player.AddSongBuy("s"));
        // The flags are cleared so that the lower values below can prove they set nothing.
        player.is_need_save = player.is_need_sync = false;

        Assert.False(player.UpdateSongDataScore("a", 50));
        Assert.False(player.UpdateSongDataStars("b", 1));
        Assert.False(player.is_need_save || player.is_need_sync);

        Assert.True(player.UpdateSongDataScore("a", 150));
        Assert.True(player.UpdateSongDataStars("a", 3));
        Assert.True(player.is_need_save && player.is_need_sync);
        Assert.Equal(150, player.SongData.Find(s => s.id == "a").score);
        // Total stars add up each song's best: 2 for b and 3 for a.
        Assert.Equal(5, player.GetTotalStar());
    }

    [Fact]
    public void LocalSongCacheKeepsEachPathOnceInPlayerPrefs()
    {
        CacheAllLocalCoverFileModel cache = new CacheAllLocalCoverFileModel();
        Assert.True(cache.AddANewSong("/music/a.mp3"));
        // Adding the same path twice is refused, and a new instance loading from PlayerPrefs sees
        // it once.
        Assert.False(cache.AddANewSong("/music/a.mp3"));
        CacheAllLocalCoverFileModel next = new CacheAllLocalCoverFileModel();
        next.LoadFromDB();
        Assert.Equal(new List<string> { "/music/a.mp3" }, next.all_local_file);

        // Corrupt JSON under the stored key empties the list and logs the exception rather than
        // throwing.
        PlayerPrefs.SetString("Pref_Cache_Local_Song3", "{bad");
        next.LoadFromDB();
        Assert.Empty(next.all_local_file);
        Assert.Contains("Exception CacheAllLocalFileModel LoadFromDB", Log);

        SongCoverModel cover = new SongCoverModel();
        cover.InitFromPath("/music/a.mp3");
        Assert.Equal(SongCoverModelType.LocalSong, cover.type);
    }
}
