/*
 * Drives AudioManager and MobileNativeService through the stub engine. Each test boots the manager
 * with a separate background-music source, writes its own WAV files into the data folder, then
 * advances frames with Step and checks playback state, song time, volume, logs and files. Song
 * time follows the frame count, so 30 steps must land near half a second. Tests that change shared
 * static settings (the sound-effect switch, the audio buffer setting, the SDK version) put them
 * back in finally blocks so that later tests see the same values.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class AudioTests : SceneTest
{
    AudioManager audio;
    AudioSource music;

    /// <summary>
    /// Adds AudioManager while its object is inactive, so backgroundMusic is set through
    /// BootScene.SetField before the object is switched on and one frame runs. Callers chain calls
    /// on the returned manager.
    /// </summary>
    AudioManager Boot()
    {
        GameObject go = new GameObject("AudioManager");
        go.SetActive(false);
        audio = go.AddComponent<AudioManager>();
        music = new GameObject("BackgroundMusic").AddComponent<AudioSource>();
        BootScene.SetField(audio, "backgroundMusic", music);
        go.SetActive(true);
        Step();
        return audio;
    }

    /// <summary>
    /// Writes a 16-bit mono PCM WAV at 8000 Hz with a 44-byte header and a sine of amplitude 16000.
    /// For 6 s that is 48000 samples, so the data chunk is 96000 bytes and the RIFF size is 96036.
    /// Returns the full path inside dataPath.
    /// </summary>
    string Wav(string name, float seconds)
    {
        int rate = 8000, count = (int)(rate * seconds);
        string path = Path.Combine(dataPath, name);
        Directory.CreateDirectory(dataPath);
        using (BinaryWriter w = new BinaryWriter(File.Create(path)))
        {
            w.Write("RIFF".ToCharArray());
            // The RIFF size counts everything after the first 8 bytes: the remaining 36 header
            // bytes plus the samples.
            w.Write(36 + count * 2);
            w.Write("WAVEfmt ".ToCharArray());
            w.Write(16);
            w.Write((short)1);
            w.Write((short)1);
            w.Write(rate);
            // Byte rate and block align follow from one channel of 2-byte samples.
            w.Write(rate * 2);
            w.Write((short)2);
            w.Write((short)16);
            w.Write("data".ToCharArray());
            w.Write(count * 2);
            for (int i = 0; i < count; i++)
                w.Write((short)(Math.Sin(i * 0.35) * 16000));
        }
        return path;
    }

    float SongTime()
    {
        return audio.GetCurrentMainGameAudioTime();
    }

    [Fact]
    public void GameplaySongPlaysSeeksPausesAndStops()
    {
        Boot().InitialMusicLocalSong(Wav("song.wav", 6f), false);
        // The clip loads on a later frame, so the test steps until it exists before copying it
        // into the music source.
        StepUntil(() => audio.GetCurrentAudioClip() != null);
        AudioSource main = audio.GetComponent<AudioSource>();
        music.clip = audio.GetCurrentAudioClip();
        Assert.Equal(6f, audio.GetDurationClip(), 2);
        audio.PlayBackgroundSongFirstTime();
        Assert.True(music.isPlaying);
        audio.PlayMainGameAudio();
        // Starting the gameplay song stops the background music.
        Assert.False(music.isPlaying);
        Step(30);
        // Thirty frames from the start must put the song near 0.5 s. A non-zero energy shows that
        // the sine's samples are being read.
        Assert.InRange(SongTime(), 0.45f, 0.55f);
        Assert.True(audio.GetInstantEnergy() > 0f);

        audio.PauseMainGameAudio(true);
        float paused = SongTime();
        Step(10);
        // While the song is paused its time must not move at all, so the test uses exact equality.
        Assert.Equal(paused, SongTime());
        audio.PauseMainGameAudio(false);
        Step(6);
        // Six frames after resuming should add about 0.1 s.
        Assert.InRange(SongTime(), paused + 0.05f, paused + 0.15f);

        audio.SeekMainGameAudio(3f);
        Assert.Equal(3f, SongTime(), 2);
        audio.PlayMainGameAudioSeekTime(1f);
        // OnPauseGame(true) must hold the song at the 1 s seek point through ten frames, and
        // OnPauseGame(false) restarts the main source.
        audio.OnPauseGame(true);
        Step(10);
        Assert.Equal(1f, SongTime(), 2);
        audio.OnPauseGame(false);
        Assert.True(main.isPlaying);

        audio.SetVolumeMaingameAudio(0.3f);
        Assert.Equal(0.3f, main.volume);
        audio.StopMainGameAudio();
        Assert.False(main.isPlaying);
        // Stopping also sets the main volume back to 0.7, whatever value was set before.
        Assert.Equal(0.7f, main.volume);
        audio.PlayMainGameAudio();
        // Background audio wins over a main song started just before it.
        audio.PlayBackgroundAudio();
        Assert.True(music.isPlaying);
        Assert.False(main.isPlaying);
    }

    [Fact]
    public void MissingSongIsLoggedAndDurationIsAtLeastFiveSeconds()
    {
        Boot().InitialMusicLocalSong("missing.wav", false);
        StepUntil(() => Log.Contains(",file://" + dataPath + "/missing.wav"));
        Assert.Null(audio.GetCurrentAudioClip());
        // With no clip, the reported duration falls back to exactly 5 s.
        Assert.Equal(5f, audio.GetDurationClip());
    }

    [Fact]
    public void PadSoundPlaysOnlyWhileEffectsAreOn()
    {
        // The pad sound is loaded by file name, so the file has to be written into dataPath first.
        Wav("pad.wav", 0.5f);
        Boot().InitSoundEffect(3, "pad.wav", false);
        AudioSource pad = audio.GetComponent<AudioSource>();
        StepUntil(() => pad.clip != null);
        try
        {
            // IS_TURN_ON_SOUND_EFFECT is a static shared by all tests, so finally turns it back on
            // even when an assert fails.
            GameConsts.IS_TURN_ON_SOUND_EFFECT = false;
            audio.PlaySoundEffect(3);
            Assert.False(pad.isPlaying);
            GameConsts.IS_TURN_ON_SOUND_EFFECT = true;
            audio.PlaySoundEffect(3);
            Assert.True(pad.isPlaying);
        }
        finally
        {
            GameConsts.IS_TURN_ON_SOUND_EFFECT = true;
        }
    }

    [Fact]
    public void RecordingLeavesAWavInTheMusicFolder()
    {
        Boot().InitRecord();
        audio.StartRecord();
        // About 60 frames of recording. The length bounds allow 88000 to 88400 sample bytes after
        // the 44-byte header.
        Step(60);
        audio.StopRecord();
        byte[] take = File.ReadAllBytes(Path.Combine(MobileNativeService.Instance.GetFullExternalPath("Music"), "temp.wav"));
        Assert.Equal("RIFF", System.Text.Encoding.ASCII.GetString(take, 0, 4));
        Assert.InRange(take.Length, 44 + 88000, 44 + 88400);
        // Recording also leaves the record-audio permission granted.
        Assert.Equal(AndroidPermissionStatus.Granted, MobileNativeService.Instance.CheckAndroidPermistion(MobileNativeService.RECORD_AUDIO));
    }

    [Fact]
    public void NativeServiceAnswersPermissionsPathsAndBufferSize()
    {
        MobileNativeService native = MobileNativeService.Instance;
        string permission = MobileNativeService.ACCESS_FINE_LOCATION;
        // Location starts out denied and is granted only after a request that names it.
        Assert.Equal(AndroidPermissionStatus.Denied, native.CheckAndroidPermistion(permission));
        native.RequestAndroidPermision(new[] { MobileNativeService.MICROPHONE, permission });
        Assert.Equal(AndroidPermissionStatus.Granted, native.CheckAndroidPermistion(permission));
        Assert.Equal(AndroidPermissionStatus.Granted, native.CheckAndroidPermistion(MobileNativeService.MICROPHONE));
        Assert.True(Directory.Exists(native.GetTempolaryCachePath()));
        Assert.True(Directory.Exists(native.GetFullExternalPath("Music")));
        string song = Wav("info.wav", 0.1f);
        // The file info is text holding a "size" field equal to the file's length in bytes.
        Assert.Contains("\"size\":" + new FileInfo(song).Length, native.GetFileInfoFromUnity(song, false, "Info"));
        native.GotoSetting();
        Assert.Contains("Call Native GotoSetting", Log);
        try
        {
            com.unity3d.player.UnityPlayer.AudioService.framesPerBuffer = "480";
            Assert.Equal(480, native.GetBufferSize());
            com.unity3d.player.UnityPlayer.AudioService.framesPerBuffer = "none";
            // A buffer setting that cannot be parsed gives 0.
            Assert.Equal(0, native.GetBufferSize());
            com.evvezo.utils.CustomFileDataInfo.sdkVersion = 16;
            Assert.Equal(16, native.GetAndroidSDKVersion());
            // With SDK 16, the buffer size is 512 even though the setting is still the unparsable
            // "none".
            Assert.Equal(512, native.GetBufferSize());
        }
        finally
        {
            // Puts the shared statics back to 256 frames and SDK 28 for later tests.
            com.unity3d.player.UnityPlayer.AudioService.framesPerBuffer = "256";
            com.evvezo.utils.CustomFileDataInfo.sdkVersion = 28;
        }
    }
}
