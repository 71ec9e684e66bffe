/*
 * Plays the game's sound effects on three separate sources: one-shot effects, interface selection
 * sounds and a looping atmosphere. The terror and wonder loops are handed to their own loopers.
 * Awake publishes the component as the static Instance, so the most recently awoken one is the one
 * Instance names.
 */
using DG.Tweening;
using Skyless.Assets.Code.Skyless.Audio.Interfaces;
using Skyless.Assets.Code.Skyless.Audio.Monobehaviors;
using UnityEngine;
using UnityEngine.Audio;

namespace Skyless.Assets.Code.Skyless.Audio.Services
{
    /// <summary>
    /// The game's sound effects service; Instance is the one in the scene, and Mixer the mixer
    /// that every sound is routed through.
    /// </summary>
    public class SFXService : MonoBehaviour, ISFXService
    {
        public static SFXService Instance { get; private set; }

        public AudioMixer Mixer;
        public AudioSource EffectsSource;
        public AudioSource SelectSource;
        public AudioSource AtmosphereSource;
        public SFXList List;
        public AudioLooper TerrorLoop;
        public AudioLooper WonderLoop;

        public SFXList SFXList => List;

        private void Awake()
        {
            Instance = this;
        }

        public void Play(AudioClip clip)
        {
            // Setting the clip and calling Play restarts the source, so a new effect cuts off one
            // that is still sounding.
            EffectsSource.clip = clip;
            EffectsSource.Play();
        }

        public void PlaySelectSfx(AudioClip clip, bool interrupt)
        {
            // With interrupt false, a selection sound that arrives while another plays is dropped,
            // not queued.
            if (SelectSource.isPlaying && !interrupt)
                return;
            SelectSource.clip = clip;
            SelectSource.Play();
        }

        public void StopAtmosphere(float fadeTime)
        {
            AudioFade.Out(AtmosphereSource, fadeTime);
        }

        public void SetTerrorLoop(bool on)
        {
            TerrorLoop.ToggleAudio(on);
        }

        public void SetWonderLoop(bool on)
        {
            WonderLoop.ToggleAudio(on);
        }

        public void Init()
        {
        }

        public void SetAtmosphere(AudioClip clip, float volume)
        {
            AtmosphereSource.clip = clip;
            AtmosphereSource.volume = volume;
            AtmosphereSource.loop = true;
            AtmosphereSource.Play();
        }

        public void SetVolume(float volume)
        {
            // The atmosphere keeps the volume passed to SetAtmosphere, because this setting does
            // not touch it.
            EffectsSource.volume = SelectSource.volume = volume;
        }
    }
}
