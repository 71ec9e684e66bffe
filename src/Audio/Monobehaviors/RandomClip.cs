using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Audio.Monobehaviors
{
    /// <summary>
    /// Plays one of its clips, picked at random, on its audio source (the one on this object when
    /// none is set).
    /// </summary>
    public class RandomClip : MonoBehaviour
    {
        public AudioSource Source;
        public AudioClip[] Clips;

        private bool _paused;

        private void Awake()
        {
            if (Source == null)
                Source = GetComponent<AudioSource>();
        }

        public void PlayRandom()
        {
            if (Clips == null || Clips.Length == 0)
                return;

            _paused = false;
            Source.clip = Clips[Random.Range(0, Clips.Length)];
            Source.Play();
        }

        public bool IsAudioSourcePlaying => Source.isPlaying;

        /// <summary>
        /// Pauses a playing clip, or resumes one this paused; returns whether it did either.
        /// </summary>
        public bool SetAudioSourcePaused(bool paused)
        {
            if (paused && Source.isPlaying)
            {
                Source.Pause();
                _paused = true;
                return true;
            }

            if (!paused && _paused)
            {
                Source.UnPause();
                _paused = false;
                return true;
            }

            return false;
        }
    }
}
