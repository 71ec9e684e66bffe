using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Audio.Monobehaviors
{
    /// <summary>
    /// A sound cut in two: the intro plays when it starts, the outro when it ends.
    /// </summary>
    public class SplitClip : MonoBehaviour
    {
        public AudioSource Source;
        public AudioClip Intro;
        public AudioClip Outro;

        private void Awake()
        {
            if (Source == null)
                Source = GetComponent<AudioSource>();
        }

        public void PlayIntro()
        {
            Play(Intro);
        }

        public void PlayOutro()
        {
            Play(Outro);
        }

        private void Play(AudioClip clip)
        {
            Source.loop = false;
            Source.clip = clip;
            Source.Play();
        }
    }
}
