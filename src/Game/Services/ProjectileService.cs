/*
 * Gives homing projectiles a target and a steering angle in 2D. ReturnValidTarget picks the
 * collider on the named layer, within range, that lies most directly along the projectile's up
 * direction. GetUpdatedRotation then aims the projectile at a point partway between straight ahead
 * and that target, and returns a rotation from 0 to 360 degrees.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public class ProjectileService : IProjectileService
    {
        private bool Once;

        public ProjectileService()
        {
        }

        /// <summary>
        /// Returns null when arc is zero or negative, when nothing is in range, or when nothing
        /// lies inside the arc. If a hit has an ActorCentrePoint among its children, that child's
        /// transform is returned instead of the collider's.
        /// </summary>
        public Transform ReturnValidTarget(string targetLayerName, float weaponRange, float arc, Transform projectile)
        {
            if (arc <= 0) return null; // Gun has no arc 

            // NameToLayer gives a layer index, which is shifted into a single-bit mask for the
            // overlap query.
            int layerMask = LayerMask.NameToLayer(targetLayerName);
            layerMask = 1 << layerMask;

            Collider2D[] hitColliders2D = Physics2D.OverlapCircleAll(projectile.position, weaponRange, layerMask);

            Dictionary<float, Transform> availableTargets = new Dictionary<float, Transform>();

            if (hitColliders2D.Length > 0)
            {
                foreach (Collider2D hitCollider in hitColliders2D)
                {
                    Vector3 directionToTargetEnemy = (hitCollider.transform.position - projectile.position).normalized;
                    float facingDot = Vector3.Dot(directionToTargetEnemy, projectile.up);
                    //  Find out if dot product of target is within arc of the projectile
                    float cutOffDot = 1f - (arc / 90);

                    if (facingDot > cutOffDot)
                    {
                        ActorCentrePoint childObject = hitCollider.GetComponentInChildren<ActorCentrePoint>();
                        Transform validTarget = hitCollider.transform;
                        if (childObject != null) validTarget = childObject.transform;
                        // Keyed by dot product, so two targets at exactly the same angle overwrite
                        // each other and the later one stays; the largest key is the target most
                        // directly ahead.
                        availableTargets[facingDot] = validTarget;
                    }
                }

                if (availableTargets.Count > 0)
                {
                    float key = availableTargets.Keys.Max();
                    return availableTargets[key];
                }
            }

            return null;
        }

        public float GetUpdatedRotation(float arc, Transform projectile, Transform target)
        {
            Vector3 maxArcPos = GetMaximumArcPosition(Vector3.Distance(projectile.position, target.position), arc,
                projectile, target);
            return GetDesiredRotation(maxArcPos, projectile);
        }

        /// <summary>
        /// Atan2 measures from the x axis, and subtracting 90 measures from up instead. A target on
        /// +y gives 90 - 90 = 0, and one on +x gives -90, which is wrapped to 270.
        /// </summary>
        private float GetDesiredRotation(Vector3 targetPosition, Transform projectile)
        {
            var dirToTarget = targetPosition - projectile.position;
            var angle = Mathf.Atan2(dirToTarget.y, dirToTarget.x) * Mathf.Rad2Deg;
            angle -= 90;
            if (angle < 0) angle = 360 + angle;                       // To convert angle from -180 - 180 to 0 - 360
            return angle;
        }

        private float GetTargetsAngleFromProjectile(Transform target, Transform projectile)
        {
            // Determine angle between targetted enemy and where the projectile is facing
            Vector3 directionToTargetedEnemy = target.position - projectile.position;
            return Vector3.Angle(directionToTargetedEnemy, projectile.up);
        }

        /// <summary>
        /// Starts from the point straight ahead at the target's distance, then moves maximumArc
        /// percent of the way toward the target: 0 keeps the straight-ahead point and 100 lands on
        /// the target. The returned z is 0.
        /// </summary>
        public Vector3 GetMaximumArcPosition(float targetDistance, float maximumArc, Transform projectile, Transform target)
        {
            Vector3 priorPosition = projectile.transform.position + projectile.transform.up * targetDistance;
            Vector3 direction = (target.position - priorPosition) * (maximumArc / 100);
            return new Vector3(priorPosition.x + direction.x, priorPosition.y + direction.y);
        }
    }
}
