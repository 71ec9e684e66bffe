/*
 * Declares projectile aiming: finding a target on a named layer within range and arc, then the
 * rotation toward it.
 */
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public interface IProjectileService
    {
        Transform ReturnValidTarget(string targetLayerName, float weaponRange, float arc, Transform projectile);
        float GetUpdatedRotation(float arc, Transform projectile, Transform target);
    }
}
