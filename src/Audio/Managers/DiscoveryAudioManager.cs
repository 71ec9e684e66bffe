/*
 * Swaps a discovery's looping sound between an active loop and a dormant loop. Harvesting stops
 * the active loop, plays a transition clip and starts the dormant loop, while resetting switches
 * back without any transition.
 */
using Skyless.Assets.Code.Skyless.Audio.Monobehaviors;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Audio.Managers
{
    public class DiscoveryAudioManager : MonoBehaviour
    {
        public AudioLooper Active;

        public AudioLooper Dormant;

        public RandomClip Transition;

        public void TriggerHarvest()
        {
            if (Active != null)
                Active.ToggleAudio(false);

            if (Transition != null)
                Transition.PlayRandom();

            if (Dormant != null)
                Dormant.ToggleAudio(true);
        }

        public void TriggerReset()
        {
            if (Dormant != null)
                Dormant.ToggleAudio(false);

            if (Active != null)
                Active.ToggleAudio(true);
        }
    }
}
