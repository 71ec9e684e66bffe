using System.Collections.Generic;
using Skyless.Assets.Code.Skyless.Game.Services;
using UnityEngine;
using Zenject;

namespace Skyless.Assets.Code.Skyless.Game.Weapons
{
    /// <summary>
    /// A fitted weapon: each shot heats the engine and launches a projectile (ahead, or behind for
    /// a mine), then the weapon cools down before it can fire again.
    /// </summary>
    public class Armament : MonoBehaviour
    {
        public ArmamentCategory Category;
        public float Cooldown = 0.5f;
        public int HeatPerShot = 5;
        public int Damage = 10;
        public float Force = 20f;
        public float Range = 800f;
        public float Arc;
        public float ProjectileSpeed = 600f;
        public Projectile ProjectilePrefab;
        public List<WeaponQEffect> WeaponEffects = new List<WeaponQEffect>();

        [Inject] private IProjectileService _projectileService;
        private float _cooldownLeft;
        private string _targetLayer;
        private ICharacterUpdateHandler _heat;
        private Actor _owner;

        public bool WeaponCoolingdown => _cooldownLeft > 0f;

        /// <summary>
        /// The trigger is pressed: the weapon takes its target and the heat it is fired against.
        /// While overheated nothing is fired, and the heat costs hull instead.
        /// </summary>
        public void WeaponButtonDown(string targetLayer, ICharacterUpdateHandler heat, Actor owner, bool overheated)
        {
            _targetLayer = targetLayer;
            _heat = heat;
            _owner = owner;
            if (!overheated)
                Fire();
            else if (heat.HeatIncrease(HeatPerShot))
                owner.OverheatedFiredWeaponSfx();
        }

        public void Fire()
        {
            if (WeaponCoolingdown || _owner == null || !_heat.HeatIncrease(HeatPerShot))
                return;

            var shot = Instantiate(ProjectilePrefab, transform.position, transform.rotation);
            var direction = Category == ArmamentCategory.Mine ? -1f : 1f;
            shot.Launch(this, _owner, _targetLayer, _projectileService, direction * ProjectileSpeed);
            _cooldownLeft = Cooldown;
        }

        private void Update()
        {
            _cooldownLeft = Mathf.Max(0f, _cooldownLeft - Time.deltaTime);
        }
    }
}
