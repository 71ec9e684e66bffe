using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Audio.Monobehaviors
{
    /// <summary>
    /// Starts or stops a looping sound on its audio source (the one on this object when none is
    /// set); asking for the state it is already in does nothing.
    /// </summary>
    public class AudioLooper : MonoBehaviour
    {
        public AudioSource Source;

        private void Awake()
        {
            if (Source == null)
                Source = GetComponent<AudioSource>();
        }

        public void ToggleAudio(bool on)
        {
            if (on == Source.isPlaying)
                return;

            if (on)
            {
                Source.loop = true;
                Source.Play();
            }
            else
            {
                Source.Stop();
            }
        }
    }
}
