// Stand-in for Unity's audio: clips hold real sample buffers, sources "play" silently for the clip's length, one microphone that records silence.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        float[] data;
        AudioClip() { }
        public int samples { get; private set; }
        public int channels { get; private set; }
        public int frequency { get; private set; }
        public float length => frequency > 0 ? (float)samples / frequency : 0f;

        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, samples = lengthSamples, channels = channels, frequency = frequency, data = new float[lengthSamples * channels] };

        public bool GetData(float[] data, int offsetSamples)
        {
            for (int i = 0; i < data.Length && this.data.Length > 0; i++) data[i] = this.data[(offsetSamples * channels + i) % this.data.Length];
            return true;
        }
        public bool SetData(float[] data, int offsetSamples)
        {
            for (int i = 0; i < data.Length && this.data.Length > 0; i++) this.data[(offsetSamples * channels + i) % this.data.Length] = data[i];
            return true;
        }
    }

    public sealed class AudioSource : Behaviour
    {
        bool playing;
        float startTime;
        public AudioClip clip { get; set; }
        public void Play() { playing = clip != null; startTime = Time.time; }
        public void Stop() => playing = false;
        // Plays silently: the clip runs for its length in game time.
        public bool isPlaying => playing && clip != null && Time.time - startTime < clip.length;
    }

    public sealed class AudioListener : Behaviour
    {
        public static float volume { get; set; } = 1f;
    }

    // A machine with one microphone, which records silence: a clip of the asked length and frequency.
    public static class Microphone
    {
        public static string[] devices => new[] { "Microphone" };
        public static AudioClip Start(string deviceName, bool loop, int lengthSec, int frequency) => AudioClip.Create(deviceName, lengthSec * frequency, 1, frequency, false);
        public static void End(string deviceName) { }
    }
}
