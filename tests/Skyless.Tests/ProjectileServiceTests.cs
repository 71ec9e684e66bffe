/*
 * Tests the projectile service's homing. ReturnValidTarget chooses, among colliders on the named
 * layer, one within the given range and arc of the projectile's heading. It prefers the target
 * closest to straight ahead, and aims at an ActorCentrePoint child when the target has one.
 * GetUpdatedRotation then turns the projectile part of the way toward that target. The projectile
 * sits at the origin facing up.
 */
using Skyless.Assets.Code.Skyless.Game;
using Skyless.Assets.Code.Skyless.Game.Services;
using UnityEngine;
using Xunit;

namespace Skyless.Tests
{
    public class ProjectileServiceTests : EngineTest
    {
        private readonly IProjectileService _service = new ProjectileService();
        private readonly Transform _projectile = new GameObject("Shell").transform;

        /// <summary>
        /// Places a circle-collider body at (x, y) on the given layer, Enemy by default.
        /// </summary>
        private Transform Enemy(string name, float x, float y, string layer = "Enemy")
        {
            var enemy = Body<CircleCollider2D>(name, new Vector3(x, y, 0));
            enemy.gameObject.layer = LayerMask.NameToLayer(layer);
            return enemy.transform;
        }

        [Fact]
        public void HomingPicksTheTargetMostStraightAheadAndSteersPartWayToIt()
        {
            // From the origin facing up, Aside is 45° off, Ahead about 14° (atan 2/8) and Behind
            // 180°. Friend is skipped because it is on the Player layer.
            Enemy("Aside", 6, 6);
            var ahead = Enemy("Ahead", 2, 8);
            Enemy("Behind", 0, -5);
            Enemy("Friend", 0, 5, "Player");

            var target = _service.ReturnValidTarget("Enemy", 20f, 90f, _projectile);
            var rotation = _service.GetUpdatedRotation(50f, _projectile, target);

            Assert.Same(ahead, target);
            // Halfway from the spot straight ahead (0, 8.25) to the target (2, 8): a little right of up.
            Assert.Equal(360f - Mathf.Atan2(1f, 8.125f) * Mathf.Rad2Deg, rotation, 2);
        }

        [Fact]
        public void HomingAimsAtTheCentrePointAndNeedsAnArcAndARange()
        {
            var enemy = Enemy("Whale", 0, 10);
            var centre = new GameObject("Centre");
            centre.AddComponent<ActorCentrePoint>();
            // The centre point is parented without keeping world position, so it sits at the
            // enemy's centre.
            centre.transform.SetParent(enemy, false);

            Assert.Same(centre.transform, _service.ReturnValidTarget("Enemy", 20f, 45f, _projectile));
            // An arc of 0 accepts nothing, and a range of 5 falls short of the enemy 10 away.
            Assert.Null(_service.ReturnValidTarget("Enemy", 20f, 0f, _projectile));
            Assert.Null(_service.ReturnValidTarget("Enemy", 5f, 45f, _projectile));
        }
    }
}
