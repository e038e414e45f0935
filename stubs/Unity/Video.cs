// Stand-in for UnityEngine.Video (VideoPlayer, VideoClip): play state and frames without picture; every clip or url lasts 3 s at 30 fps
// (frames 0 to frameCount - 1, as in Unity: the last frame stays at the clip's end).
using System;

namespace UnityEngine.Video
{
    public sealed class VideoClip : Object
    {
        internal VideoClip()
        {
        }
    }

    public sealed class VideoPlayer : Behaviour
    {
        public delegate void EventHandler(VideoPlayer source);

        // Nothing is decoded here, so any content has this stand-in length.
        internal const float FrameRate = 30f;
        internal const float Length = 3f;

        private VideoClip m_Clip;
        private string m_Url = string.Empty;
        // Set in a view; starts playback when the player is enabled, as Unity's default does.
        private bool playOnAwake = true;
        [NonSerialized] private bool playing;
        [NonSerialized] private bool prepared;
        [NonSerialized] private int prepareFrame = -1;
        [NonSerialized] private double position;
        [NonSerialized] private long currentFrame;

        public event EventHandler loopPointReached;
        public event EventHandler prepareCompleted;

        public VideoClip clip
        {
            get { return m_Clip; }
            set
            {
                m_Clip = value;
                Unload();
            }
        }

        public string url
        {
            get { return m_Url; }
            set
            {
                m_Url = value ?? string.Empty;
                Unload();
            }
        }

        private bool HasContent
        {
            get { return m_Clip != null || m_Url.Length > 0; }
        }

        public ulong frameCount
        {
            get { return HasContent ? (ulong)(Length * FrameRate) : 0UL; }
        }

        public long frame
        {
            get { return currentFrame; }
            set
            {
                currentFrame = Math.Max(0L, Math.Min(value, (long)frameCount - 1));
                position = currentFrame / FrameRate;
            }
        }

        public bool isPlaying
        {
            get { return playing; }
        }

        /// <summary>prepareCompleted follows on a later frame.</summary>
        public void Prepare()
        {
            if (!HasContent || prepared || prepareFrame >= 0)
                return;
            prepareFrame = Time.frameCount;
        }

        public void Play()
        {
            if (!HasContent)
                return;
            Prepare();
            if (position >= Length)
                frame = 0;
            playing = true;
        }

        public void Pause()
        {
            playing = false;
        }

        /// <summary>
        /// Internal here, while Unity's VideoPlayer.Stop is public.
        /// </summary>
        internal void Stop()
        {
            playing = false;
            frame = 0;
        }

        private void Unload()
        {
            playing = false;
            prepared = false;
            prepareFrame = -1;
            position = 0;
            currentFrame = 0;
        }

        private void OnEnable()
        {
            if (playOnAwake)
                Play();
        }

        private void OnDisable()
        {
            Stop();
        }

        private void Update()
        {
            if (!prepared && prepareFrame >= 0 && Time.frameCount > prepareFrame)
            {
                prepared = true;
                prepareFrame = -1;
                if (prepareCompleted != null)
                    prepareCompleted(this);
            }
            if (!playing || !prepared)
                return;
            position += Time.deltaTime;
            if (position < Length)
            {
                currentFrame = Math.Min((long)(position * FrameRate), (long)frameCount - 1);
                return;
            }
            position = Length;
            currentFrame = (long)frameCount - 1;
            playing = false;
            if (loopPointReached != null)
                loopPointReached(this);
        }
    }
}
