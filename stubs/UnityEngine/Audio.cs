// Stand-in for Unity's audio and WWW: clips decoded from 16-bit PCM WAV, an AudioSource whose play
// position follows game time, a spectrum computed from the clip's samples, and WWW loading
// http(s)://, file:// or plain paths.
using System;
using System.IO;
using System.Net.Http;
using System.Text;
using System.Threading;
using System.Threading.Tasks;

namespace UnityEngine
{
    public enum FFTWindow
    {
        Blackman,
    }

    public enum AudioType
    {
        AUDIOQUEUE,
    }

    public class AudioClip : Object
    {
        internal float[] data;

        public int channels { get; private set; }
        public int frequency { get; private set; }

        public int samples
        {
            get { return data.Length / channels; }
        }

        public float length
        {
            get { return (float)samples / frequency; }
        }

        internal AudioClip(float[] data, int channels, int frequency)
        {
            this.data = data;
            this.channels = channels;
            this.frequency = frequency;
        }

        /// <summary>
        /// This returns true but keeps the samples, unlike Unity, which frees the clip's audio data
        /// until it is loaded again.
        /// </summary>
        public bool UnloadAudioData()
        {
            return true;
        }

        /// <summary>
        /// Only uncompressed WAV with 16-bit samples decodes here; other bit depths and formats
        /// that Unity reads, such as Ogg Vorbis, give null.
        /// </summary>
        internal static AudioClip FromWav(byte[] bytes)
        {
            if (bytes.Length < 12 || Encoding.ASCII.GetString(bytes, 0, 4) != "RIFF" || Encoding.ASCII.GetString(bytes, 8, 4) != "WAVE")
                return null;
            int channels = 0, frequency = 0, bits = 0;
            for (int pos = 12; pos + 8 <= bytes.Length;)
            {
                string id = Encoding.ASCII.GetString(bytes, pos, 4);
                int size = BitConverter.ToInt32(bytes, pos + 4);
                if (id == "fmt ")
                {
                    channels = BitConverter.ToInt16(bytes, pos + 10);
                    frequency = BitConverter.ToInt32(bytes, pos + 12);
                    bits = BitConverter.ToInt16(bytes, pos + 22);
                }
                else if (id == "data" && bits == 16 && channels > 0)
                {
                    int count = Math.Min(size, bytes.Length - pos - 8) / 2;
                    float[] data = new float[count];
                    for (int i = 0; i < count; i++)
                        data[i] = BitConverter.ToInt16(bytes, pos + 8 + i * 2) / 32768f;
                    return new AudioClip(data, channels, frequency);
                }
                pos += 8 + size + (size & 1);
            }
            return null;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public bool playOnAwake = true;
        public float volume = 1f;

        bool playing;
        bool paused;
        float offset;
        float startedAt;

        void OnEnable()
        {
            if (playOnAwake && clip != null)
                Play();
        }

        void Sync()
        {
            if (!playing || paused || clip == null)
                return;
            float t = offset + Time.time - startedAt;
            if (t >= clip.length)
            {
                if (loop)
                {
                    t %= clip.length;
                }
                else
                {
                    playing = false;
                    t = 0f;
                }
            }
            offset = t;
            startedAt = Time.time;
        }

        public bool isPlaying
        {
            get
            {
                Sync();
                return playing && !paused;
            }
        }

        public float time
        {
            get
            {
                Sync();
                return offset;
            }
            set
            {
                offset = clip == null ? 0f : Math.Max(0f, Math.Min(value, clip.length));
                startedAt = Time.time;
            }
        }

        public void Play()
        {
            if (clip == null)
                return;
            if (offset >= clip.length)
                offset = 0f;
            playing = true;
            paused = false;
            startedAt = Time.time;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            offset = 0f;
        }

        public void Pause()
        {
            Sync();
            paused = true;
        }

        public void UnPause()
        {
            if (paused)
            {
                paused = false;
                startedAt = Time.time;
            }
        }

        /// <summary>
        /// Magnitudes of the clip's spectrum at the play position: a DFT of 2 * samples.Length windowed
        /// samples of the channel; zeros while nothing plays.
        /// </summary>
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            Array.Clear(samples, 0, samples.Length);
            if (!isPlaying)
                return;
            // Any array length is accepted here, while Unity requires a power of two from 64 to
            // 8192; the window argument is ignored and a Blackman window is always applied.
            int n = samples.Length * 2;
            int start = (int)(offset * clip.frequency);
            int ch = Math.Min(channel, clip.channels - 1);
            float[] frame = new float[n];
            for (int i = 0; i < n && start + i < clip.samples; i++)
            {
                double w = 0.42 - 0.5 * Math.Cos(2 * Math.PI * i / (n - 1)) + 0.08 * Math.Cos(4 * Math.PI * i / (n - 1));
                frame[i] = (float)(clip.data[(start + i) * clip.channels + ch] * w);
            }
            for (int k = 0; k < samples.Length; k++)
            {
                double re = 0, im = 0;
                for (int i = 0; i < n; i++)
                {
                    double angle = 2 * Math.PI * k * i / n;
                    re += frame[i] * Math.Cos(angle);
                    im -= frame[i] * Math.Sin(angle);
                }
                samples[k] = (float)(Math.Sqrt(re * re + im * im) / n);
            }
        }
    }

    public class WWW : CustomYieldInstruction, IDisposable
    {
        static readonly HttpClient client = new HttpClient();

        readonly CancellationTokenSource cancel = new CancellationTokenSource();
        readonly Task<byte[]> request;
        byte[] result = new byte[0];
        string failure = string.Empty;

        public WWW(string url)
        {
            if (url.StartsWith("http://") || url.StartsWith("https://"))
            {
                request = Fetch(url);
                return;
            }
            try
            {
                result = File.ReadAllBytes(url.StartsWith("file://") ? url.Substring("file://".Length) : url);
            }
            catch (Exception ex)
            {
                failure = ex.Message;
            }
        }

        async Task<byte[]> Fetch(string url)
        {
            try
            {
                using (HttpResponseMessage response = await client.GetAsync(url, cancel.Token))
                {
                    if (!response.IsSuccessStatusCode)
                        failure = (int)response.StatusCode + " " + response.ReasonPhrase;
                    else
                        result = await response.Content.ReadAsByteArrayAsync(cancel.Token);
                }
            }
            catch (Exception ex)
            {
                failure = ex.GetBaseException().Message;
            }
            return result;
        }

        public bool isDone
        {
            get { return request == null || request.IsCompleted; }
        }

        public float progress
        {
            get { return isDone ? 1f : 0f; }
        }

        public override bool keepWaiting
        {
            get { return !isDone; }
        }

        public string error
        {
            get { return isDone ? failure : string.Empty; }
        }

        public byte[] bytes
        {
            get { return isDone ? result : new byte[0]; }
        }

        public string text
        {
            get { return Encoding.UTF8.GetString(bytes); }
        }

        public AudioClip GetAudioClip()
        {
            AudioClip clip = AudioClip.FromWav(bytes);
            if (clip == null)
                Debug.LogError("WWW: the data is not a 16-bit PCM WAV clip");
            return clip;
        }

        /// <summary>
        /// All three arguments are ignored, while Unity uses audioType and the flags to choose the
        /// decoder and how the clip loads.
        /// </summary>
        public AudioClip GetAudioClip(bool threeD, bool stream, AudioType audioType)
        {
            return GetAudioClip();
        }

        public void Dispose()
        {
            cancel.Cancel();
        }
    }
}
