/*
 * Shows one icon per active heat consequence and keeps the icons in step with the latest list of
 * effects. Each call to UpdateManifestEffects checks three cached icon objects against the list.
 * An icon is cloned from its prefab under Trans and given a tooltip when its effect appears and
 * the icon is absent. It is destroyed and cleared when its effect is gone, so repeating a call
 * with the same list changes nothing.
 */
using System.Collections.Generic;
using System.Linq;
using Skyless.Assets.Code.Skyless.Game.Player;
using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using Skyless.Assets.Code.Skyless.UI.Popups;
using UnityEngine;
using Zenject;
using Object = UnityEngine.Object;

namespace Skyless.Assets.Code.Skyless.UI.Presenters.HUD
{
    public class HUDEffectGridPresenter : Presenter
    {
        public override string PrefabPath => "Prefabs/UI/Views/HUD/HUDEffectGrid";

        [Header("Manifest Effects Prefabs")]
        public GameObject DecreasedThrust;
        public GameObject IncresedLatThrust;
        public GameObject FaultyWeapon;

        /// <summary>
        /// A null field means the icon is not shown, and the null check is the only record of that,
        /// so each field must be cleared after Destroy.
        /// </summary>
        private GameObject _decreasedThrustGo;
        private GameObject _increasedThrustGo;
        private GameObject _faultyWeaponGo;

        /// <summary>
        /// Needs a non-null list, as Any throws on null; an empty list removes all three icons.
        /// </summary>
        public void UpdateManifestEffects(List<HeatQualitativeConsequence.ManifestEffect> effects)
        {
            if (effects.Any(x => x == HeatQualitativeConsequence.ManifestEffect.ThrusterOff))
            {
                if (_decreasedThrustGo == null)
                {
                    _decreasedThrustGo = Object.Instantiate(DecreasedThrust, Trans);
                    Tooltip.Bind(_decreasedThrustGo, "Your engines aren't working at full power!");
                }
            }
            else if (_decreasedThrustGo != null)
            {
                Object.Destroy(_decreasedThrustGo);
                // Destroy takes effect at the end of the frame, so clearing the field lets a
                // re-add in the same frame clone a fresh icon instead of keeping the dying one.
                _decreasedThrustGo = null;
            }

            if (effects.Any(x => x == HeatQualitativeConsequence.ManifestEffect.ThrusterOverdrive))
            {
                if (_increasedThrustGo == null)
                {
                    _increasedThrustGo = Object.Instantiate(IncresedLatThrust, Trans);
                    Tooltip.Bind(_increasedThrustGo, "Your engines are out of control!");
                }
            }
            else if (_increasedThrustGo != null)
            {
                Object.Destroy(_increasedThrustGo);
                _increasedThrustGo = null;
            }

            // Either weapon effect, or both, shares one icon, and it is removed only when neither
            // is listed.
            if (effects.Any(x => x == HeatQualitativeConsequence.ManifestEffect.PrimaryWeaponOff || x == HeatQualitativeConsequence.ManifestEffect.SecondaryWeaponOff))
            {
                if (_faultyWeaponGo == null)
                {
                    _faultyWeaponGo = Object.Instantiate(FaultyWeapon, Trans);
                    Tooltip.Bind(_faultyWeaponGo, "You can no longer fire one of your weapons!");
                }
            }
            else if (_faultyWeaponGo != null)
            {
                Object.Destroy(_faultyWeaponGo);
                _faultyWeaponGo = null;
            }
        }
    }
}
