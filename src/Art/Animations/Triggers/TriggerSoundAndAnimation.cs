using Skyless.Assets.Code.Skyless.Audio.Monobehaviors;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Art.Animations.Triggers
{
    /// <summary>
    /// Plays an animation state and a sound together.
    /// </summary>
    public class TriggerSoundAndAnimation : MonoBehaviour
    {
        public Animator Animator;
        public string State;
        public RandomClip Sound;

        public void Play()
        {
            Animator.Play(State);
            if (Sound != null)
                Sound.PlayRandom();
        }
    }
}
