// Stand-in for the Unity engine's audio: clips decoded from WAV files and sources whose play
// position the player loop moves on. The spectrum is computed from the clip's own samples with
// NAudio.Core's FFT; nothing is played aloud.
using System;
using System.IO;
using NAudio.Dsp;
using NAudio.Wave;

namespace UnityEngine
{
    public enum FFTWindow
    {
        Rectangular
    }

    public class AudioClip : Object
    {
        internal float[] data;
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public int samples => data.Length / channels;
        public float length => samples / (float)frequency;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, data = new float[lengthSamples * channels], channels = channels, frequency = frequency };

        internal static AudioClip FromWav(string path)
        {
            using WaveFileReader reader = new WaveFileReader(path);
            ISampleProvider provider = reader.ToSampleProvider();
            AudioClip clip = Create(Path.GetFileNameWithoutExtension(path), (int)reader.SampleCount, reader.WaveFormat.Channels, reader.WaveFormat.SampleRate, false);
            provider.Read(clip.data, 0, clip.data.Length);
            return clip;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public bool loop;
        public float time;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            time = 0;
            isPlaying = clip;
        }

        public void Stop()
        {
            time = 0;
            isPlaying = false;
        }

        internal void Advance(float seconds)
        {
            if (!isPlaying) return;
            time += seconds;
            if (time < clip.length) return;
            if (loop) time %= clip.length;
            else Stop();
        }

        /// <summary>
        /// Fills samples with the magnitude spectrum of the 2n samples of the channel from the play
        /// position (n = samples.Length, a power of two), and with zeros while nothing plays.
        /// </summary>
        public void GetSpectrumData(float[] samples, int channel, FFTWindow window)
        {
            Array.Clear(samples);
            if (!isPlaying) return;
            int size = samples.Length * 2;
            Complex[] bins = new Complex[size];
            int start = (int)(time * clip.frequency);
            for (int i = 0; i < size && start + i < clip.samples; i++)
            {
                bins[i].X = clip.data[(start + i) * clip.channels + channel % clip.channels];
            }
            FastFourierTransform.FFT(true, (int)Math.Log2(size), bins);
            for (int i = 0; i < samples.Length; i++)
            {
                samples[i] = MathF.Sqrt(bins[i].X * bins[i].X + bins[i].Y * bins[i].Y);
            }
        }
    }

    /// <summary>Reads the file behind a file:// URL when it is made; error is set when it can't.</summary>
    public class WWW
    {
        readonly string path;
        public string error;

        public WWW(string url)
        {
            path = url.StartsWith("file://") ? url.Substring("file://".Length) : url;
            if (!File.Exists(path)) error = "Cannot read " + path;
        }

        public AudioClip GetAudioClip(bool threeD) => AudioClip.FromWav(path);
    }
}
