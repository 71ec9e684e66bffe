using Skyless.Assets.Code.Skyless.Art.Managers;
using Skyless.Assets.Code.Skyless.Audio.Managers;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Player
{
    /// <summary>
    /// A locomotive's body: how it handles, and its animation and sound managers and headlights,
    /// which the player's ship takes on when it is fitted.
    /// </summary>
    public class LocomotiveProperties : MonoBehaviour
    {
        public float ForwardThrust = 200f;
        public float BackwardThrust = 100f;
        public float LateralThrust = 150f;
        public float AngularThrust = 90f;
        public float AngularSpeedModifier = 1f;
        public float MaxSpeed = 300f;
        public float Mass = 1f;
        public float LinearDrag = 0.5f;
        public float LinearDragStopMod = 2f;
        public float AngularDrag = 5f;
        public float SkidSuppression = 100f;
        public float ThrustDepletion = 0.5f;
        public float ThrustRegain = 0.25f;

        public PlayerAnimationManager PlayerAnimationManager;
        public ActorAudioManager ActorAudioManager;
        public GameObject[] HeadlightGameObjects;

        public Transform Trans => transform;
    }
}
