/*
 * Launch must run before the first physics step, because FixedUpdate reads the weapon and service
 * it stores. Each step may turn the shot toward a target found by the projectile service, then
 * moves it along its local up and spends part of its range. When the range is used up the shot is
 * destroyed. A trigger contact with an actor other than the owner, on the target layer, deals
 * damage and weapon effects and then destroys the shot.
 */
using Skyless.Assets.Code.Skyless.Game.Services;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Weapons
{
    /// <summary>
    /// A shot in flight: it flies its weapon's range, homing within the weapon's arc, and hurts the
    /// first actor on the target layer that it touches.
    /// </summary>
    public class Projectile : MonoBehaviour
    {
        private Armament _weapon;
        private Actor _owner;
        private string _targetLayer;
        private IProjectileService _projectiles;
        private float _speed;
        private float _distanceLeft;

        public void Launch(Armament weapon, Actor owner, string targetLayer, IProjectileService projectiles, float speed)
        {
            _weapon = weapon;
            _owner = owner;
            _targetLayer = targetLayer;
            _projectiles = projectiles;
            _speed = speed;
            // The distance budget starts at the weapon's range, and each step spends part of it.
            _distanceLeft = weapon.Range;
        }

        private void FixedUpdate()
        {
            // Looked up on every physics step, so the shot can change target mid-flight. With no
            // target it keeps its heading.
            var target = _projectiles.ReturnValidTarget(_targetLayer, _weapon.Range, _weapon.Arc, transform);
            if (target != null)
                transform.rotation = Quaternion.Euler(0f, 0f, _projectiles.GetUpdatedRotation(_weapon.Arc, transform, target));

            // The sign of the speed gives the direction and its size gives the distance. For
            // example, a speed of -600 with a 0.02 s step moves the shot 12 units back along up
            // and spends 12.
            var step = Mathf.Abs(_speed) * Time.deltaTime;
            transform.position += transform.up * (Mathf.Sign(_speed) * step);
            _distanceLeft -= step;
            if (_distanceLeft <= 0f)
                Destroy(gameObject);
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            var actor = other.GetComponentInParent<Actor>();
            // The layer is tested on the touched collider's own object. The owner check keeps a
            // shot from hurting whoever fired it.
            if (actor == null || actor == _owner || other.gameObject.layer != LayerMask.NameToLayer(_targetLayer))
                return;
            actor.ReceivedDamage(_weapon.Damage, transform.up * _weapon.Force, _owner);
            actor.CheckWeaponEffects(_weapon.WeaponEffects);
            // The shot is destroyed on its first valid hit, so one shot hurts one actor.
            Destroy(gameObject);
        }
    }
}
