// Stand-in for the Unity engine's audio: AudioSource (clip, volume, time, playing and paused
// state, advancing with the frame), AudioClip, AnimationCurve and the mixer types. There is no
// sound device: nothing is heard.
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine.Audio;

namespace UnityEngine
{
    public enum AudioRolloffMode
    {
        Logarithmic,
        Linear,
        Custom
    }

    public enum AudioSourceCurveType
    {
        CustomRolloff,
        SpatialBlend,
        ReverbZoneMix,
        Spread
    }

    /// <summary>
    /// This curve holds no keys and evaluates nothing, unlike Unity's AnimationCurve, which stores
    /// keyframes and can be evaluated.
    /// </summary>
    [Serializable]
    public class AnimationCurve
    {
    }

    public class AudioClip : Object
    {
        [SerializeField] private float m_Length = 1f;

        private AudioClip()
        {
        }

        /// <summary>
        /// Length is only what Create sets, samples over frequency (44100 samples at 44100 Hz gives
        /// 1 second); Create ignores channels and stream, and no sample data is kept, unlike
        /// Unity's clip, whose samples can be read and written.
        /// </summary>
        public float length => m_Length;

        /// <summary>A silent clip of the given number of samples at the given rate.</summary>
        public static AudioClip Create(string name, int lengthSamples, int channels, int frequency, bool stream) =>
            new AudioClip { name = name, m_Length = lengthSamples / (float)frequency };
    }

    public class AudioSource : Behaviour
    {
        [SerializeField] private AudioClip m_Clip;
        [SerializeField] private bool m_PlayOnAwake = true;
        [SerializeField] private bool m_Loop;
        [SerializeField] private float m_Volume = 1f;
        [SerializeField] private float m_Pitch = 1f;
        [SerializeField] private AudioMixerGroup m_Output;
        private readonly Dictionary<AudioSourceCurveType, AnimationCurve> m_Curves = new Dictionary<AudioSourceCurveType, AnimationCurve>();
        private bool m_Playing;
        private bool m_Paused;

        public AudioClip clip { get => m_Clip; set => m_Clip = value; }
        public bool playOnAwake { get => m_PlayOnAwake; set => m_PlayOnAwake = value; }
        public bool loop { get => m_Loop; set => m_Loop = value; }
        public float volume { get => m_Volume; set => m_Volume = Mathf.Clamp01(value); }
        public float pitch { get => m_Pitch; set => m_Pitch = value; }
        public AudioMixerGroup outputAudioMixerGroup { get => m_Output; set => m_Output = value; }
        public float time { get; set; }

        /// <summary>False while paused, as in the engine.</summary>
        public bool isPlaying => m_Playing && !m_Paused;

        public bool bypassEffects { get; set; }
        public bool bypassListenerEffects { get; set; }
        public bool bypassReverbZones { get; set; }
        public float dopplerLevel { get; set; } = 1f;
        public float panStereo { get; set; }
        public int priority { get; set; } = 128;
        public float spatialBlend { get; set; }
        public float spread { get; set; }
        public AudioRolloffMode rolloffMode { get; set; }
        public float minDistance { get; set; } = 1f;
        public float maxDistance { get; set; } = 500f;

        public void SetCustomCurve(AudioSourceCurveType type, AnimationCurve curve) => m_Curves[type] = curve;

        public AnimationCurve GetCustomCurve(AudioSourceCurveType type) =>
            m_Curves.TryGetValue(type, out var curve) ? curve : new AnimationCurve();

        public void Play()
        {
            if (m_Clip == null || !isActiveAndEnabled) return;
            m_Playing = true;
            m_Paused = false;
            time = 0f;
        }

        public void Stop()
        {
            m_Playing = false;
            m_Paused = false;
            time = 0f;
        }

        public void Pause() => m_Paused = m_Playing;
        public void UnPause() => m_Paused = false;

        private void OnEnable()
        {
            if (m_PlayOnAwake) Play();
        }

        private void OnDisable() => Stop();

        private void Update()
        {
            if (!isPlaying) return;
            // Sound runs in real time, whatever the time scale.
            time += Time.unscaledDeltaTime * m_Pitch;
            if (time < m_Clip.length) return;
            if (m_Loop) time %= m_Clip.length;
            else Stop();
        }
    }
}

namespace UnityEngine.Audio
{
    public class AudioMixer : Object
    {
        /// <summary>The group paths from the master group down, such as "Master/SFX/Ambient Effects".</summary>
        [SerializeField] private string[] m_Groups = { "Master" };
        [SerializeField] private AudioMixerGroup m_Output;
        private List<AudioMixerGroup> m_GroupObjects;

        /// <summary>The group that this mixer itself sends its sound to; none unless it is set.</summary>
        public AudioMixerGroup outputAudioMixerGroup { get => m_Output; set => m_Output = value; }

        public AudioMixerGroup[] FindMatchingGroups(string subPath)
        {
            m_GroupObjects ??= m_Groups.Select(path => new AudioMixerGroup(this, path)).ToList();
            return m_GroupObjects.Where(g => g.m_Path.Contains(subPath)).ToArray();
        }
    }

    public class AudioMixerGroup : Object
    {
        internal readonly string m_Path;

        internal AudioMixerGroup(AudioMixer mixer, string path)
        {
            audioMixer = mixer;
            m_Path = path;
            name = path.Split('/').Last();
        }

        public AudioMixer audioMixer { get; }
    }
}
