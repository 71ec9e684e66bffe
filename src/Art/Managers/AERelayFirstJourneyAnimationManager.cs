using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Art.Managers
{
    /// <summary>
    /// The scene played on the first journey through the relay.
    /// </summary>
    public class AERelayFirstJourneyAnimationManager : MonoBehaviour
    {
        public Animator Animator;

        public void TriggerExplosion()
        {
            Animator.SetTrigger("Explosion");
        }
    }
}
