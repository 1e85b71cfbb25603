// Stand-in for Unity's audio with no sound device: clips have a name and a length, a source keeps
// its playing time, and the mixer stores its exposed values. Each play is printed as one line.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class AudioClip : Object
    {
        public float length { get; }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }
    }

    public class AudioSource : Behaviour
    {
        public AudioClip clip;
        public float volume = 1f;
        public float pitch = 1f;
        public float time;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            if (clip == null) return;
            isPlaying = true;
            Console.WriteLine($"sound {clip.name} at {Time.time:F2}s");
        }

        public void Stop()
        {
            isPlaying = false;
            time = 0;
        }

        public void PlayOneShot(AudioClip oneShot)
        {
            if (oneShot != null) Console.WriteLine($"sound {oneShot.name} at {Time.time:F2}s");
        }

        /// <summary>Playing time runs in real time (1/60 s a frame); the clip stops at its end.</summary>
        private void Update()
        {
            if (!isPlaying) return;
            time += pitch / 60f;
            if (time >= clip.length) Stop();
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        readonly Dictionary<string, float> values = new Dictionary<string, float>();

        public bool SetFloat(string name, float value)
        {
            values[name] = value;
            return true;
        }

        public bool GetFloat(string name, out float value) => values.TryGetValue(name, out value);
    }
}
