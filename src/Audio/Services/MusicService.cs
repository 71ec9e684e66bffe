/*
 * Restarts the music once the source has been silent for SilenceBetweenPlays seconds of scaled
 * frame time, counting only while nothing plays. ResetTimer starts that count again, and StopMusic
 * fades the source out, after which the count begins from wherever it stands.
 */
using Skyless.Assets.Code.Skyless.Audio.Interfaces;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Audio.Services
{
    /// <summary>
    /// Plays the game's music on its source, again after each silence of SilenceBetweenPlays seconds.
    /// </summary>
    public class MusicService : MonoBehaviour, IMusicService
    {
        public AudioSource Source;
        public float SilenceBetweenPlays = 60f;

        private float _silence;

        private void Update()
        {
            // While looping is on, the source keeps playing, so the wait never advances.
            if (Source.isPlaying)
                return;
            _silence += Time.deltaTime;
            if (_silence < SilenceBetweenPlays)
                return;
            _silence = 0f;
            Source.Play();
        }

        public void ResetTimer()
        {
            _silence = 0f;
        }

        public void SetVolume(float volume)
        {
            Source.volume = volume;
        }

        public void ToggleLoop(bool loop)
        {
            Source.loop = loop;
        }

        public void StopMusic(float fadeTime)
        {
            AudioFade.Out(Source, fadeTime);
        }
    }
}
