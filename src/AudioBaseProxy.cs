using UnityEngine;

/// <summary>
/// What AudioManager asks of an audio engine: the main gameplay song, the pad sound effects and
/// the recording.
/// </summary>
public interface AudioBaseProxy
{
    AudioClip GetCurrentAudioClip();
    float GetInstantEnergy();
    void Initial(GameObject main);
    void PlaySoundEffect(int index);
    void PlayMainGamePlayAudio();
    void PlayMainGamePlayAudioSeekTime(float time);
    void StopMainGamePlayAudio();
    void SeekMainGamePlayAudio(float seekTime);
    void PauseMainGamePlayAudio(bool isPause);
    void InitSoundEffect(string path, int index, bool isLocal, int dpm, int firstBeatms);
    void InitMainGamePlayAudio(string path, bool isLocal, int dpm, int firstBeatms);
    float GetCurrentMaingameAudioTime();
    float GetDurationMaingameAudio();
    void SetVolumeMaingameAudio(float volume);
    void ResetMaingameAudio();
    void SetInBackground(bool isBackground);
    void InitRecordAudio(string pathTemp, string pathDesc);
    void StartRecordAudio();
    void StopRecordAudio();
}
