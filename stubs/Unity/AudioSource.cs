// Stand-in for UnityEngine.AudioSource: play state and play time without sound.
using System;

namespace UnityEngine
{
    public sealed class AudioSource : Behaviour
    {
        private AudioClip m_Clip;
        private float m_Volume = 1f;
        private bool m_Loop;
        [NonSerialized] private bool playing;
        [NonSerialized] private bool paused;
        [NonSerialized] private float position;

        /// <summary>Setting another clip stops playback.</summary>
        public AudioClip clip
        {
            get { return m_Clip; }
            set
            {
                if ((object)value == m_Clip)
                    return;
                m_Clip = value;
                playing = false;
                paused = false;
                position = 0f;
            }
        }

        public float volume
        {
            get { return m_Volume; }
            set { m_Volume = Mathf.Clamp01(value); }
        }

        public bool loop
        {
            get { return m_Loop; }
            set { m_Loop = value; }
        }

        public bool isPlaying
        {
            get { return playing; }
        }

        /// <summary>Seconds into the clip.</summary>
        public float time
        {
            // Read-only here, unlike Unity, where time can also be set to seek within the clip.
            get { return position; }
        }

        /// <summary>Resumes a paused clip, otherwise plays it from the start.</summary>
        public void Play()
        {
            if (m_Clip == null)
                return;
            if (!paused)
                position = 0f;
            paused = false;
            playing = true;
        }

        public void Pause()
        {
            if (!playing)
                return;
            playing = false;
            paused = true;
        }

        public void Stop()
        {
            playing = false;
            paused = false;
            position = 0f;
        }

        private void Update()
        {
            if (!playing)
                return;
            if (m_Clip == null)
            {
                Stop();
                return;
            }
            // Advances with Time.deltaTime once per frame, so playback follows frame timing,
            // unlike Unity, where audio runs on its own clock whatever the frame rate.
            position += Time.deltaTime;
            float len = m_Clip.length;
            if (position < len)
                return;
            if (m_Loop)
                position = len > 0f ? position % len : 0f;
            else
                Stop();
        }

        private void OnDisable()
        {
            Stop();
        }
    }
}
