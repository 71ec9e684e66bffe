using UnityEngine;
using UnityEngine.Audio;

namespace Skyless.Assets.Code.Skyless.Audio.Services
{
    /// <summary>
    /// The game's sound effects service; Instance is the one in the scene, and Mixer the mixer
    /// that every sound is routed through.
    /// </summary>
    public class SFXService : MonoBehaviour
    {
        public static SFXService Instance { get; private set; }

        public AudioMixer Mixer;

        private void Awake()
        {
            Instance = this;
        }
    }
}
