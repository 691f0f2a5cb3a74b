// Stand-in for Unity's AudioSource: clip, pitch, loop and play state on simulated time, no sound.
// A playing clip ends after clip.length / |pitch| seconds (unless it loops); audio is not slowed by Time.timeScale.
using System;
using System.Collections.Generic;
using StandIn;

namespace UnityEngine
{
    /// <summary>
    /// Keeps play state without sound: Play and PlayOneShot set a playhead and a list of remaining
    /// one-shot seconds, which Ticker drains each frame while the source is live.
    /// </summary>
    public sealed class AudioSource : Behaviour, ITicked
    {
        float sourcePitch = 1f;
        [NonSerialized] bool playing;
        [NonSerialized] double playhead;
        [NonSerialized] readonly List<double> oneShots = new List<double>();

        public AudioClip clip { get; set; }
        public bool loop { get; set; }
        public bool playOnAwake { get; set; } = true;
        public float pitch { get { return sourcePitch; } set { sourcePitch = Mathf.Clamp(value, -3f, 3f); } }
        public bool isPlaying { get { return playing || oneShots.Count > 0; } }

        bool Live { get { return awoken && !destroyed && isActiveAndEnabled; } }

        public void Play()
        {
            if (!Live) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            if (clip == null) return;
            playing = true;
            playhead = 0;
        }

        /// <summary>Plays the clip over whatever plays already; it counts as playing for its length.</summary>
        public void PlayOneShot(AudioClip clip) { PlayOneShot(clip, 1f); }
        /// <summary>
        /// volumeScale is ignored here, whereas Unity scales the one-shot's volume by it.
        /// </summary>
        public void PlayOneShot(AudioClip clip, float volumeScale)
        {
            if (!Live) { Debug.LogWarning("Can not play a disabled audio source"); return; }
            if (clip == null) { Debug.LogWarning("PlayOneShot was called with a null AudioClip."); return; }
            oneShots.Add(clip.length);
        }

        public void Stop()
        {
            playing = false;
            playhead = 0;
            oneShots.Clear();
        }

        void ITicked.Tick()
        {
            double step = Time.unscaledDeltaTime * Math.Abs(sourcePitch);
            for (int i = oneShots.Count - 1; i >= 0; i--)
                if ((oneShots[i] -= step) <= 1e-6) oneShots.RemoveAt(i);
            if (!playing || clip == null) return;
            playhead += step;
            if (playhead + 1e-6 < clip.length) return;
            if (loop && clip.length > 0f) playhead %= clip.length;
            else { playing = false; playhead = 0; }
        }

        internal override void OnEngineEnable()
        {
            Ticker.Add(this);
            if (playOnAwake && clip != null) Play();
        }
        internal override void OnEngineDisable()
        {
            Ticker.Remove(this);
            Stop();
        }
    }
}
