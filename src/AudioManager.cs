/*
 * Singleton MonoBehaviour that fronts the game's audio: it owns a serialized background-music
 * AudioSource and forwards gameplay track, sound effect, volume, pause and recording calls to an
 * AudioBaseProxy. Start creates the proxy as an AudioByNativeSPProxy bound to this GameObject, so
 * every forwarding method except OnPauseGame needs Start to have run first. Starting the gameplay
 * track stops the background music, and starting the background music pauses the gameplay track.
 * Recording writes a temp WAV in the cache folder that StopRecord copies to the external Music
 * folder.
 */
using UnityEngine;
using Evvezo.Utils;
using System;
using OpenSLES;

public class AudioManager : SingletonMono<AudioManager>
{
    [SerializeField]
    AudioSource backgroundMusic;

    private AudioBaseProxy audioProxy;
    /// <summary>
    /// Volume restored on every StopMainGameAudio; SetVolumeMaingameAudio does not change it,
    /// because its parameter hides this field.
    /// </summary>
    private float volume = 0.7f;
    /// <summary>
    /// Path of the last song passed to the proxy by InitialMusicLocalSong or InitSoundEffect.
    /// </summary>
    private string mainSong = string.Empty;

    void Start()
    {
        audioProxy = new AudioByNativeSPProxy();
       
        audioProxy.Initial(this.gameObject);
    }

    public AudioClip GetCurrentAudioClip()
    {
        return audioProxy.GetCurrentAudioClip();
    }

    public float GetInstantEnergy()
    {
        return audioProxy.GetInstantEnergy();
    }

    public void InitialMusicLocalSong(string pathSong, bool isLocal)
    {
        mainSong = string.Empty;
        Development.Log("InitialMusicLocalSong:" + pathSong);
        if (!mainSong.Equals(pathSong))
        {
            audioProxy.ResetMaingameAudio();
            // Always passes the fixed values 128 and 0 for the proxy's dpm and firstBeatms
            // parameters.
            audioProxy.InitMainGamePlayAudio(pathSong, isLocal, 128, 0);

            mainSong = pathSong;
        }
        else
        {
            Development.Log("Using Cache Audio InitialMusicLocalSong:" + pathSong);
        }
    }

    public void InitSoundEffect(int index, string pathSong, bool isLocal)
    {
        mainSong = string.Empty;
        Debug.LogError("InitialMusicLocalSong:" + pathSong);
        if (!mainSong.Equals(pathSong))
        {
            audioProxy.ResetMaingameAudio();
            audioProxy.InitSoundEffect(pathSong, index, isLocal, 128, 0);
            mainSong = pathSong;
            Debug.LogError("Using New Audio:" + pathSong);
        }
        else
        {
            Development.Log("Using Cache Audio InitialMusicLocalSong:" + pathSong);
        }
    }

    public void PlaySoundEffect(int index)
    {
        // Sound effects are dropped entirely while GameConsts.IS_TURN_ON_SOUND_EFFECT is false.
        if (GameConsts.IS_TURN_ON_SOUND_EFFECT)
            audioProxy.PlaySoundEffect(index);
    }

    public void SetInBackground(bool isBackground)
    {
        audioProxy.SetInBackground(isBackground);
    }

    public void PlayMainGameAudio()
    {
        // Clears the background flag before playing, then stops background music so only the
        // gameplay track is heard.
        audioProxy.SetInBackground(false);
        audioProxy.PlayMainGamePlayAudio();
        this.StopBackgroudMusicSong();
    }

    public void PlayMainGameAudioSeekTime(float time)
    {
        audioProxy.SetInBackground(false);
        audioProxy.PlayMainGamePlayAudioSeekTime(time);
        this.StopBackgroudMusicSong();
    }

    public void StopMainGameAudio()
    {
        // Puts the track volume back to 0.7 before stopping, undoing any SetVolumeMaingameAudio
        // call.
        audioProxy.SetVolumeMaingameAudio(volume);
        audioProxy.StopMainGamePlayAudio();
    }

    public void SeekMainGameAudio(float time)
    {
        audioProxy.SeekMainGamePlayAudio(time);
    }

    public void PauseMainGameAudio(bool isPause)
    {
        audioProxy.PauseMainGamePlayAudio(isPause);
    }

    /// <summary>
    /// Duration in seconds from the proxy, raised to at least 5; for example, a 3.2 s clip reports
    /// 5 and a 90 s clip reports 90.
    /// </summary>
    public float GetDurationClip()
    {
        var duration = audioProxy.GetDurationMaingameAudio();
        if (duration < 5f)
            duration = 5;
        return duration;
    }

    public float GetCurrentMainGameAudioTime()
    {
        return audioProxy.GetCurrentMaingameAudioTime();
    }

    public void SetVolumeMaingameAudio(float volume)
    {
        audioProxy.SetVolumeMaingameAudio(volume);
    }

    void Update()
    {

    }

    /// <summary>
    /// The null check lets this run even before Start has created the proxy; the same flag drives
    /// both pause and background state.
    /// </summary>
    public void OnPauseGame(bool isPause)
    {
        if (audioProxy != null)
        {
            audioProxy.PauseMainGamePlayAudio(isPause);
            audioProxy.SetInBackground(isPause);
        }
    }

    public void PlayBackgroundSongFirstTime()
    {
        backgroundMusic.Play();
    }

    public void StopBackgroudMusicSong()
    {
        if (backgroundMusic.isPlaying)
        {
            backgroundMusic.Stop();
        }
    }

    public void PlayBackgroundAudio()
    {
        if (!backgroundMusic.isPlaying)
        {
            backgroundMusic.Play();
            // Pauses rather than stops the gameplay track while background music plays.
            audioProxy.PauseMainGamePlayAudio(true);
        }
    }

    /// <summary>
    /// Requests Android write-storage and record-audio permissions, then gives the proxy a temp
    /// file in the cache folder and a destination in the external Music folder, both named
    /// temp.wav.
    /// </summary>
    public void InitRecord()
    {
        MobileNativeService.Instance.RequestAndroidPermision(new string[] { "android.permission.WRITE_EXTERNAL_STORAGE", "android.permission.RECORD_AUDIO" });
        if (GameConsts.IS_ACTIVE_LOG)
        {
            Debug.LogError("Unity AmaNative Record: Initialize Record");
        }
        string pathTemp = MobileNativeService.Instance.GetTempolaryCachePath() + "/temp.wav";
        string pathDesc = MobileNativeService.Instance.GetFullExternalPath("Music") + "/temp.wav";

        audioProxy.InitRecordAudio(pathTemp, pathDesc);
    }

    public void StartRecord()
    {
        if (GameConsts.IS_ACTIVE_LOG)
        {
            Debug.LogError("Unity AmaNative Record: Start Record");
        }
        audioProxy.StartRecordAudio();
    }

    public void StopRecord()
    {
        audioProxy.StopRecordAudio();
        if (GameConsts.IS_ACTIVE_LOG)
        {
            Debug.LogError("Unity AmaNative Record: Stop Record");
        }
        // Rebuilds the same two paths as InitRecord, so both methods must keep them in step.
        string pathTemp = MobileNativeService.Instance.GetTempolaryCachePath() + "/temp.wav";
        string pathDesc = MobileNativeService.Instance.GetFullExternalPath("Music") + "/temp.wav";
        if (System.IO.File.Exists(pathTemp))
        {
            System.IO.FileInfo fileTempExits = new System.IO.FileInfo(pathTemp);
            Debug.LogError("AAA StopRecord Temp exists:" + pathTemp + "," + fileTempExits.Length);
        }
        if (System.IO.File.Exists(pathDesc))
        {
            System.IO.FileInfo fileDescExits = new System.IO.FileInfo(pathDesc);
            Debug.LogError("AAA StopRecord pathFile exists:" + pathDesc + "," + fileDescExits.Length);
        }
        if (System.IO.File.Exists(pathTemp))
        {
            // Overwrites any earlier temp.wav at the destination; the size logs before and after
            // show whether the copy happened.
            System.IO.File.Copy(pathTemp, pathDesc, true);
            Debug.LogError("AAA StopRecord Copy finish");
        }
        if (System.IO.File.Exists(pathDesc))
        {
            System.IO.FileInfo fileAfterCopyPathFileExits = new System.IO.FileInfo(pathDesc);
            Debug.LogError("AAA StopRecord pathFile exists2:" + pathDesc + "," + fileAfterCopyPathFileExits.Length);
        }
    }
}
