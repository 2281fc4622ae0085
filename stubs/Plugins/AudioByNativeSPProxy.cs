// Stand-in for the native OpenSL ES audio engine: playback goes through the project's
// AudioByUnityProxy; a recording writes a silent 16-bit PCM mono WAV as long as it lasted.
using System.IO;
using System.Text;
using UnityEngine;

namespace OpenSLES
{
    /// <summary>
    /// Passes every playback call to an AudioByUnityProxy, while recording only keeps the temp path
    /// and the start in game time; StopRecordAudio then writes to that path a silent 16-bit mono
    /// PCM WAV at 44100 Hz as long as the game time that passed, so 2 s gives 2 × 44100 × 2 =
    /// 176400 data bytes.
    /// </summary>
    public class AudioByNativeSPProxy : AudioBaseProxy
    {
        const int RECORD_FREQUENCY = 44100;
        AudioByUnityProxy unityProxy = new AudioByUnityProxy();
        string pathTemp;
        float recordStartTime;

        public AudioClip GetCurrentAudioClip() { return unityProxy.GetCurrentAudioClip(); }
        public float GetInstantEnergy() { return unityProxy.GetInstantEnergy(); }
        public void Initial(GameObject main) { unityProxy.Initial(main); }
        public void PlaySoundEffect(int index) { unityProxy.PlaySoundEffect(index); }
        public void PlayMainGamePlayAudio() { unityProxy.PlayMainGamePlayAudio(); }
        public void PlayMainGamePlayAudioSeekTime(float time) { unityProxy.PlayMainGamePlayAudioSeekTime(time); }
        public void StopMainGamePlayAudio() { unityProxy.StopMainGamePlayAudio(); }
        public void SeekMainGamePlayAudio(float seekTime) { unityProxy.SeekMainGamePlayAudio(seekTime); }
        public void PauseMainGamePlayAudio(bool isPause) { unityProxy.PauseMainGamePlayAudio(isPause); }
        public void InitSoundEffect(string path, int index, bool isLocal, int dpm, int firstBeatms) { unityProxy.InitSoundEffect(path, index, isLocal, dpm, firstBeatms); }
        public void InitMainGamePlayAudio(string path, bool isLocal, int dpm, int firstBeatms) { unityProxy.InitMainGamePlayAudio(path, isLocal, dpm, firstBeatms); }
        public float GetCurrentMaingameAudioTime() { return unityProxy.GetCurrentMaingameAudioTime(); }
        public float GetDurationMaingameAudio() { return unityProxy.GetDurationMaingameAudio(); }
        public void SetVolumeMaingameAudio(float volume) { unityProxy.SetVolumeMaingameAudio(volume); }
        public void ResetMaingameAudio() { unityProxy.ResetMaingameAudio(); }
        public void SetInBackground(bool isBackground) { unityProxy.SetInBackground(isBackground); }

        public void InitRecordAudio(string pathTemp, string pathDesc)
        {
            this.pathTemp = pathTemp;
        }

        public void StartRecordAudio()
        {
            recordStartTime = Time.time;
        }

        public void StopRecordAudio()
        {
            int dataBytes = (int)((Time.time - recordStartTime) * RECORD_FREQUENCY) * 2;
            using (BinaryWriter writer = new BinaryWriter(File.Create(pathTemp)))
            {
                writer.Write(Encoding.ASCII.GetBytes("RIFF"));
                writer.Write(36 + dataBytes);
                writer.Write(Encoding.ASCII.GetBytes("WAVEfmt "));
                writer.Write(16);
                writer.Write((short)1);
                writer.Write((short)1);
                writer.Write(RECORD_FREQUENCY);
                writer.Write(RECORD_FREQUENCY * 2);
                writer.Write((short)2);
                writer.Write((short)16);
                writer.Write(Encoding.ASCII.GetBytes("data"));
                writer.Write(dataBytes);
                writer.Write(new byte[dataBytes]);
            }
        }
    }
}
