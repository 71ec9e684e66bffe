using Skyless.Assets.Code.Skyless.Game.Enums;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// The player's locomotive in the world.
    /// </summary>
    public interface ILocomotiveService
    {
        PlayerController PlayerActor { get; }
        Transform PlayerTransform { get; }
        PlayerMomentum PlayerMomentum { get; }

        /// <summary>Makes the ship with the captain's locomotive, at the position, turned by the rotation (degrees).</summary>
        void CreateLocomotive(Vector3 position, float rotation);
    }
}
