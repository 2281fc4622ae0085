/*
 * Plays a main gameplay track and numbered pad sound effects through Unity AudioSource components
 * added to one GameObject. Initial must run first, because both Init methods attach new
 * AudioSources to that object. Each Init method then builds a file location from the path and
 * hands it to DownloadFileUtil, whose callback turns the result into an AudioClip. Pad sources are
 * kept in padAudio by index for PlaySoundEffect. The play, seek, pause and query methods act on
 * mainAudio and skip work when it or its clip is missing.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using Evvezo.Utils;
using System.IO;

public class AudioByUnityProxy : AudioBaseProxy
{
    /// <summary>
    /// Host for every AudioSource this proxy creates; set by Initial.
    /// </summary>
    private GameObject mainObject;
    private AudioSource mainAudio;
    /// <summary>
    /// Pad sources by index; an entry is written only after its sound effect download returns
    /// without error.
    /// </summary>
    private Dictionary<int, AudioSource> padAudio = new Dictionary<int, AudioSource>();
    /// <summary>
    /// Spectrum buffer reused by GetInstantEnergy; Unity's GetSpectrumData needs a power-of-two
    /// length, and 512 matches the summing loop.
    /// </summary>
    private float[] samples0Channel = new float[512];

    public AudioClip GetCurrentAudioClip()
    {
        if (mainAudio != null && mainAudio.clip!=null)
        {
            return mainAudio.clip;
        }
        return null;
    }

    /// <summary>
    /// Returns the sum of squared values over 512 spectrum bins from channel index 1 of the main
    /// source, using a Blackman window; for example, bins of 0.1 and 0.2 with all others zero give
    /// 0.01 + 0.04 = 0.05.
    /// </summary>
    public float GetInstantEnergy()
    {
        float energy=0;
        if (mainAudio != null)
        {
            mainAudio.GetSpectrumData(samples0Channel, 1, FFTWindow.Blackman);
        }
        for (int i=0;i<512;i++)
        {
            energy+=(float)Math.Pow(samples0Channel[i],2);
        }
        return energy;
    }

    public void Initial(GameObject main)
    {
        mainObject = main;
    }

    public void PlaySoundEffect(int index)
    {
        AudioSource source;
        // Indexes that were never loaded, or whose load failed, are not in padAudio, so the call
        // does nothing for them.
        if (padAudio.TryGetValue(index, out source))
        {
            if(source!=null)
                source.Play();
        }
    }

    public void PlayMainGamePlayAudio()
    {
        if (mainAudio != null && mainAudio.clip != null)
        {
            Development.Log("mainAudio:" + mainAudio.clip.length);
            // Rewinds to 0 seconds before playing, so a paused or finished track restarts from the
            // beginning.
            mainAudio.time = 0;
            mainAudio.Play();
        }
    }

    public void PlayMainGamePlayAudioSeekTime(float time)
    {
        if (mainAudio != null && mainAudio.clip != null)
        {
            Development.Log("mainAudio:" + mainAudio.clip.length);
            mainAudio.time = time;
            mainAudio.Play();
        }
    }

    public void StopMainGamePlayAudio()
    {
        if (mainAudio != null)
        {
            mainAudio.Stop();
        }
    }

    /// <summary>
    /// Unlike PlayMainGamePlayAudioSeekTime, this does not check for a clip before setting the time
    /// and playing.
    /// </summary>
    public void SeekMainGamePlayAudio(float seekTime)
    {
        if (mainAudio != null)
        {
            mainAudio.time = seekTime;
            mainAudio.Play();
        }
    }

    public void PauseMainGamePlayAudio(bool isPause)
    {
        if (mainAudio != null)
        {
            if (isPause)
                mainAudio.Pause();
            else
                mainAudio.UnPause();
        }
    }

    /// <summary>
    /// Loads the file at path as the clip for a pad index; an existing source for that index is
    /// reused, otherwise a new non-looping, full-volume source is added to mainObject.
    /// </summary>
    public void InitSoundEffect(string path, int index, bool isLocal, int dpm, int firstBeatms)
    {
        AudioSource source = null;
        if (!padAudio.TryGetValue(index, out source))
        {
            source = mainObject.AddComponent<AudioSource>();
            source.loop = false;
            source.playOnAwake = false;
            source.volume = 1;
        }

        string final = path;
        if (isLocal)
        {
            final = "file://" + Application.streamingAssetsPath + "/" + path;
            final = Application.streamingAssetsPath + "/" + path;
        }
        else
        {
            final = "file://" + FileUtilities.GetWritableFolder() + "/" + path;
        }
        SingletonMono<DownloadFileUtil>.Instance.OnDownloadFile(final, res =>
        {
            if (res != null && string.IsNullOrEmpty(res.error))
            {
                AudioClip clip = null;
                // Paths containing .m4a use the GetAudioClip overload with false, true and
                // AudioType.AUDIOQUEUE; any other extension uses the default overload.
                if (!final.Contains(".m4a"))
                {
                    clip = res.GetAudioClip();
                }
                else
                {
                    clip = res.GetAudioClip(false, true, AudioType.AUDIOQUEUE);
                }

                if (clip != null)
                {
                    source.clip = clip;
                }
                // The source is registered only for a result without error, even when no clip came
                // back.
                padAudio[index] = source;
            }
        });
    }

    /// <summary>
    /// Creates the single main source on the first call and reuses it afterwards, then loads the
    /// file at path into it; Play methods check for a clip, so calling them before any clip is
    /// assigned does nothing.
    /// </summary>
    public void InitMainGamePlayAudio(string path, bool isLocal, int dpm , int firstBeatms)
    {
        if (mainAudio == null)
        {
            mainAudio = mainObject.AddComponent<AudioSource>();
            mainAudio.loop = false;
            mainAudio.playOnAwake = false;
            mainAudio.volume = GameConsts.MAX_VOLUME_GAMEPLAY_BG_SOUND;
        }

        string final = path;
        if (isLocal)
        {
            final = "file://" + Application.streamingAssetsPath + "/" + path;
            final = Application.streamingAssetsPath + "/" + path;
        }
        else
        {
            // A non-local path naming an existing file is used directly; otherwise it is taken as
            // relative to the writable folder.
            if (File.Exists(path))
            {
                final = "file://" + path;
            }
            else
            {
                final = "file://" + FileUtilities.GetWritableFolder() + "/" + path;
            }
        }
        if (GameConsts.IS_ACTIVE_LOG)
        {
            Debug.LogWarning("Load Unity Audio Main Clip:" + final);
        }
        SingletonMono<DownloadFileUtil>.Instance.OnDownloadFile(final, res =>
        {
            if (res != null && string.IsNullOrEmpty(res.error))
            {
                AudioClip clip = null;
                if (!final.Contains(".m4a"))
                {
                    clip = res.GetAudioClip();
                }
                else
                {
                    clip = res.GetAudioClip(false, true, AudioType.AUDIOQUEUE);
                }
            
                if (clip != null)
                {
                    mainAudio.clip = clip;
                }
            }
            else
            {
                Debug.LogError((res != null ? res.error : null) + "," + final);
            }
        });
    }

    public float GetCurrentMaingameAudioTime()
    {
        if (mainAudio != null)
        {
            return mainAudio.time;
        }
        return 0;
    }

    /// <summary>
    /// Returns the clip length in seconds, never less than 1; with no clip it returns 1.
    /// </summary>
    public float GetDurationMaingameAudio()
    {
        float duration = 1;
        if (mainAudio != null && mainAudio.clip != null)
        {
            duration = mainAudio.clip.length;
        }
        if (duration < 1f)
            duration = 1f;
        return duration;
    }

    public void SetVolumeMaingameAudio(float volume)
    {
        if (mainAudio != null)
        {
            mainAudio.volume = volume;
        }
    }

    /// <summary>
    /// Unloads the sample data of every pad clip; the sources and their clip references stay in
    /// padAudio.
    /// </summary>
    public void ResetMaingameAudio()
    {
        if (padAudio.Count > 0)
        {
            foreach (KeyValuePair<int, AudioSource> pair in padAudio)
            {
                if (pair.Value != null && pair.Value.clip != null)
                {
                    pair.Value.clip.UnloadAudioData();
                }
            }
        }
    }

    /// <summary>
    /// Unloads the main clip's sample data while keeping it assigned to mainAudio.
    /// </summary>
    public void ResetDataEffectAudio()
    {
        if (mainAudio != null && mainAudio.clip != null)
        {
            mainAudio.clip.UnloadAudioData();
        }
    }

    public void SetInBackground(bool isBackground)
    {

    }

    public void InitRecordAudio(string pathTemp, string pathDesc)
    {
    }

    public void StartRecordAudio()
    {
    }

    public void StopRecordAudio()
    {

    }
}
