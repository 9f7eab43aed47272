// Stand-in for the Unity engine's audio. No sound is made: an AudioSource keeps its clip, volume and
// loop flag, and plays (isPlaying) until Stop or, when not looping, until its clip's length has passed.
using System;

namespace UnityEngine
{
    public sealed class AudioClip : Object
    {
        public AudioClip()
        {
        }

        public AudioClip(string name, float length)
        {
            this.name = name;
            this.length = length;
        }

        public float length { get; private set; }
    }

    public sealed class AudioSource : Behaviour
    {
        [NonSerialized]
        float mTime;

        public AudioClip clip { get; set; }
        public float volume { get; set; } = 1f;
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public bool isPlaying { get; private set; }

        public void Play()
        {
            mTime = 0;
            isPlaying = clip != null;
        }

        public void Stop()
        {
            isPlaying = false;
        }

        internal override void OnActiveChanged(bool active)
        {
            if (!active) isPlaying = false;
            else if (playOnAwake && enabled && clip != null) Play();
        }

        internal override void EngineUpdate(float deltaTime)
        {
            if (!isPlaying || !enabled) return;
            mTime += deltaTime;
            if (!loop && mTime >= clip.length) isPlaying = false;
        }
    }
}
