using System.Collections.Generic;
using System.Linq;
using Priderel.Core;
using Priderel.Core.Interfaces;
using Priderel.Core.QAssoc.BaseClasses;
using Priderel.Core.QAssocExtensions;
using Priderel.Core.Result;
using Skyless.Assets.Code.Skyless.Game.Data;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes;
using Skyless.Assets.Code.Skyless.Game.Services;

namespace Skyless.Game.Data
{
    /// <summary>
    /// A captain: the qualities they possess, their ship's heat, fuel and supplies, its equipment
    /// slots, what they keep in the bank, and the world they sail. Every change of a quality's
    /// level and of a slot's equipment is sent through the character observable.
    /// </summary>
    public class SkylessCharacter : IPossessesQualities
    {
        private readonly ICharacterObservable _observable;
        private readonly Dictionary<Quality, CharacterQPossession> _qualities = new Dictionary<Quality, CharacterQPossession>();
        private Dictionary<int, int> _enhancements = new Dictionary<int, int>();

        public SkylessCharacter(ICharacterObservable observable)
        {
            _observable = observable;
        }

        public string Name;
        public string LineageFolderName;
        public bool FirstCaptain;
        public int SurvivalDiff;
        public bool PlayerAwaitingPlacement;
        public bool HasViewedChartWarning;

        /// <summary>The story event the captain is in, if any.</summary>
        public Event AtEvent;

        public int Heat;
        public OverheatState OverheatState;
        public float PercentageThroughFuel;
        public float PercentageThroughSupply;
        public float FuelEfficiency = 1f;

        public List<Slot> Slots = new List<Slot>();
        public Dictionary<Quality, int> BankedItems = new Dictionary<Quality, int>();
        public TutorialState TutorialState = new TutorialState();
        public GeneratedWorld GeneratedWorld = new GeneratedWorld();

        /// <summary>The slots the current locomotive provides.</summary>
        public IEnumerable<Slot> AvailableSlots => Slots.Where(s => s.Active);

        /// <summary>The available slots holding equipment whose requirements the captain no longer meets.</summary>
        public List<Slot> IneligibleThings =>
            AvailableSlots.Where(s => s.EquippedItem != null && !s.EquippedItem.QualitiesRequired.OpenFor(this)).ToList();

        public Dictionary<Quality, CharacterQPossession> QualitiesPossessedDictionary()
        {
            return _qualities;
        }

        public int GetEffectiveQualityLevel(Quality quality)
        {
            return _qualities.TryGetValue(quality, out var possession) ? possession.EffectiveLevel : 0;
        }

        public int GetEffectiveQualityLevel(int qualityId)
        {
            return GetEffectiveQualityLevel(new Quality { Id = qualityId });
        }

        public int GetUnmodifiedQualityLevel(Quality quality)
        {
            return _qualities.TryGetValue(quality, out var possession) ? possession.Level : 0;
        }

        public bool HasQualityAtAll(Quality quality)
        {
            return GetUnmodifiedQualityLevel(quality) > 0;
        }

        public bool HasQualityAtExactLevel(Quality quality, int level)
        {
            return GetEffectiveQualityLevel(quality) == level;
        }

        /// <summary>Changes the level by the amount given; a level never falls below 0.</summary>
        public void AcquireQuality(Quality quality, int change)
        {
            AcquireQualityAtExplicitLevel(quality, GetUnmodifiedQualityLevel(quality) + change);
        }

        public void AcquireQualityAtExplicitLevel(Quality quality, int level)
        {
            if (!_qualities.TryGetValue(quality, out var possession))
                _qualities[quality] = possession = new CharacterQPossession(quality);
            SetLevels(possession, System.Math.Max(0, level));
        }

        public void EnactQEffect(BaseQEffect effect)
        {
            if (effect.SetToExactly.HasValue)
                AcquireQualityAtExplicitLevel(effect.AssociatedQuality, effect.SetToExactly.Value);
            else if (effect.Level.HasValue)
                AcquireQuality(effect.AssociatedQuality, effect.Level.Value);
        }

        /// <summary>
        /// Fits the equipment into the slot, sending the item it held back to the hold. Unless
        /// forced, the slot must be available and of the item's category (a small weapon also
        /// fits a large slot), the captain must own a copy not fitted elsewhere, and must meet its
        /// requirements.
        /// </summary>
        public Result TryEquip(Slot slot, IEquipment equipment, bool force)
        {
            if (slot == null || equipment == null)
                return Result.Failure("There is no such slot or equipment.");
            if (!force)
            {
                var category = equipment.AssociatedQuality.Category;
                if (!slot.Active || !(slot.Category == category || (slot.Category == Priderel.Interfaces.Enums.Category.LargeWeapon && category == Priderel.Interfaces.Enums.Category.SmallWeapon)))
                    return Result.Failure($"{equipment.AssociatedQuality.Name} does not fit that slot.");
                var fitted = AvailableSlots.Count(s => s != slot && s.EquippedItem != null && s.EquippedItem.AssociatedQuality.Equals(equipment.AssociatedQuality));
                if (GetUnmodifiedQualityLevel(equipment.AssociatedQuality) <= fitted)
                    return Result.Failure($"You have no spare {equipment.AssociatedQuality.Name}.");
                if (!equipment.QualitiesRequired.OpenFor(this))
                    return Result.Failure($"You do not meet the requirements of {equipment.AssociatedQuality.Name}.");
            }

            slot.EquippedItem = equipment;
            _observable.EquipmentChange(slot);
            return Result.Success();
        }

        public Result TryUnequip(Slot slot, bool force)
        {
            if (slot?.EquippedItem == null)
                return Result.Failure("There is nothing in that slot.");
            slot.EquippedItem = null;
            _observable.EquipmentChange(slot);
            return Result.Success();
        }

        /// <summary>The fitted equipment changed, so the levels it enhances are worked out again.</summary>
        public void UpdateEquipList()
        {
            ReevaluateEnhancements();
        }

        /// <summary>
        /// Effective levels are the levels possessed plus what the equipment in the available
        /// slots adds.
        /// </summary>
        public void ReevaluateEnhancements()
        {
            _enhancements = new Dictionary<int, int>();
            foreach (var item in AvailableSlots.Where(s => s.EquippedItem != null).Select(s => s.EquippedItem.AssociatedQuality))
            foreach (var enhancement in item.Enhancements)
                _enhancements[enhancement.Key] = _enhancements.GetValueOrDefault(enhancement.Key) + enhancement.Value;

            foreach (var id in _enhancements.Keys.Where(id => _qualities.Keys.All(q => q.Id != id)))
                _qualities[new Quality { Id = id }] = new CharacterQPossession(new Quality { Id = id });
            foreach (var possession in _qualities.Values.ToList())
                SetLevels(possession, possession.Level);
        }

        private void SetLevels(CharacterQPossession possession, int level)
        {
            var effective = level + _enhancements.GetValueOrDefault(possession.QualityId);
            if (possession.Level == level && possession.EffectiveLevel == effective)
                return;
            possession.Level = level;
            possession.EffectiveLevel = effective;
            _observable.QualityLevelChange(possession);
        }
    }
}
