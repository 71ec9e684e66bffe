/*
 * Four independent slots, each of which plays a random clip when its public method is called, with
 * optional debug logging. Unlike the actor audio manager, it keeps no dead state, so every call
 * plays whenever its slot is set.
 */
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Audio.Monobehaviors
{
    public class AnimAudioTrigger : MonoBehaviour
    {
        public RandomClip AnimSFX1;
        public RandomClip AnimSFX2;
        public RandomClip AnimSFX3;
        public RandomClip AnimSFX4;
        public bool audioDebug;
        
        /// <summary>
        /// Each event method logs before the null check, so the debug line appears even when its
        /// slot is empty.
        /// </summary>
        public void AnimSFXEvent1()
        {
            if (audioDebug)
                Debug.Log("Anim SFX Event 1");

            if (AnimSFX1 != null)
                AnimSFX1.PlayRandom();
        }

        public void AnimSFXEvent2()
        {
            if (audioDebug)
                Debug.Log("Anim SFX Event 2");

            if (AnimSFX2 != null)
                AnimSFX2.PlayRandom();
        }

        public void AnimSFXEvent3()
        {
            if (audioDebug)
                Debug.Log("Anim SFX Event 3");

            if (AnimSFX3 != null)
                AnimSFX3.PlayRandom();
        }

        public void AnimSFXEvent4()
        {
            if (audioDebug)
                Debug.Log("Anim SFX Event 4");

            if (AnimSFX4 != null)
                AnimSFX4.PlayRandom();
        }
    }
}
