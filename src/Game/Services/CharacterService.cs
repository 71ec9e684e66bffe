/*
 * Builds captains from repository data, keeps the current one, and passes it to the character
 * repository to save. The constructor hands this instance to the update handler and the equipment
 * service before any captain exists. CreateCharacter grants the start qualities and fits the start
 * equipment, then builds a fresh world from the world data. The other methods act on
 * CurrentCharacter, so a captain must be created or assigned first.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Priderel.Core;
using Priderel.Core.DataInterfaces;
using Priderel.Core.Provider;
using Skyless.Assets.Code.Skyless.Game.Data;
using Skyless.Assets.Code.Skyless.Game.Helpers;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Interfaces;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using Skyless.Game.Data;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// Holds the current captain. A new captain starts with the qualities and fitted equipment
    /// of the text asset Data/NewCaptain, the standard slots, and every region of the world.
    /// </summary>
    public class CharacterService : ICharacterService
    {
        private readonly ICharacterObservable _characterObservable;
        private readonly IWellKnownQualityProvider _wellKnownQualityProvider;
        private readonly IEquipmentService _equipmentService;
        private readonly ICharacterRepository _characterRepository;
        private readonly IWorldDataRepository _worldDataRepository;
        private readonly IQualityRepository _qualityRepository;
        private readonly IEquipmentLibrary _equipmentLibrary;

        public CharacterService(ICharacterObservable characterObservable, IWellKnownQualityProvider wellKnownQualityProvider,
            IEquipmentService equipmentService, ICharacterUpdateHandler characterUpdateHandler, ICharacterRepository characterRepository,
            IWorldDataRepository worldDataRepository, IQualityRepository qualityRepository, IEquipmentLibrary equipmentLibrary)
        {
            _characterObservable = characterObservable;
            _wellKnownQualityProvider = wellKnownQualityProvider;
            _equipmentService = equipmentService;
            _characterRepository = characterRepository;
            _worldDataRepository = worldDataRepository;
            _qualityRepository = qualityRepository;
            _equipmentLibrary = equipmentLibrary;
            characterUpdateHandler.Initialise(this, equipmentService);
            equipmentService.Initialise(this);
        }

        public SkylessCharacter CurrentCharacter { get; set; }

        public void CreateCharacter(string name, bool inTutorial, bool firstCaptain, bool harshSurvival)
        {
            // The asset is read again on each call. The default options match JSON names to
            // Qualities and Fitted case-sensitively. A missing asset makes Resources.Load return
            // null, so reading its text throws.
            var start = JsonSerializer.Deserialize<NewCaptain>(Resources.Load<TextAsset>("Data/NewCaptain").text);
            var character = new SkylessCharacter(_characterObservable)
            {
                Name = name,
                LineageFolderName = name,
                FirstCaptain = firstCaptain,
                SurvivalDiff = harshSurvival ? 1 : 0,
                Slots = _equipmentService.GetSlots().ToList()
            };
            // Set before qualities and equipment are applied, so anything reaching the captain
            // through this service during those calls gets the new one.
            CurrentCharacter = character;

            foreach (var quality in start.Qualities)
                character.AcquireQualityAtExplicitLevel(_qualityRepository.Get(quality.Key), quality.Value);
            character.AcquireQualityAtExplicitLevel(_wellKnownQualityProvider.InTutorial(), inTutorial ? 1 : 0);
            // Each fitted item goes into the first slot, in list order, of its quality's category
            // that has nothing equipped when it is searched; First throws if no such slot is left.
            foreach (var item in start.Fitted.Select(id => _equipmentLibrary.GetByQualityId(id)))
                character.TryEquip(character.Slots.First(s => s.Category == item.AssociatedQuality.Category && s.EquippedItem == null), item, false);
            character.ReevaluateEnhancements();

            character.GeneratedWorld.Regions = _worldDataRepository.GetAllRegions().Select(r => new Region(r)).ToList();
            // The first region in world-data order is the start, and First throws if there are
            // none. Position (0, 0) is the innermost ring's first segment, whose rotation is 0 *
            // 360 / n = 0 degrees, straight up.
            character.GeneratedWorld.CurrentRegionId = character.GeneratedWorld.Regions.First().Id;
            character.GeneratedWorld.CurrentSegmentPosition = new SegmentPosition(0, 0);
        }

        public void CreateNewSave(string name, bool inTutorial, string lineageFolderName, bool harshSurvival)
        {
            // A new save is always a first captain; a null or empty lineage folder leaves the
            // folder name as the captain's name.
            CreateCharacter(name, inTutorial, true, harshSurvival);
            if (!string.IsNullOrEmpty(lineageFolderName))
                CurrentCharacter.LineageFolderName = lineageFolderName;
            Save(false);
        }

        public void Save(bool inSpace)
        {
            _characterRepository.Save(CurrentCharacter, inSpace);
        }

        public CharacterQPossession GetEquippedQuality(Quality quality)
        {
            // Gets the quality whose id equals the captain's effective level of the given quality;
            // if that level is 42, it returns the captain's possession of quality 42, or the
            // default when the captain holds none.
            var equipped = _qualityRepository.Get(CurrentCharacter.GetEffectiveQualityLevel(quality));
            CurrentCharacter.QualitiesPossessedDictionary().TryGetValue(equipped, out var possession);
            return possession;
        }

        public void EnsureCorrectSlotsAreActive()
        {
            _equipmentService.EnsureLocoAndCharacterSlotsMatch();
        }

        public IEquipment GetArmament(SlotType type)
        {
            return CurrentCharacter.AvailableSlots.FirstOrDefault(s => s.Type == type && EquipmentHelper.IsForWeapon(s) && s.EquippedItem != null)?.EquippedItem;
        }

        public void ForceReequipEngine(IHUDController hudController)
        {
            // With no engine fitted, nothing is re-equipped, but the HUD's full-steam charge is
            // still reset to 0.
            var slot = CurrentCharacter.AvailableSlots.FirstOrDefault(s => s.Category == global::Priderel.Interfaces.Enums.Category.Engine && s.EquippedItem != null);
            if (slot != null)
                CurrentCharacter.TryEquip(slot, slot.EquippedItem, true);
            hudController.SetFullSteamChargePercentage(0f);
        }

        /// <summary>
        /// Qualities maps quality ids to starting levels; Fitted lists the quality ids of the items
        /// to fit.
        /// </summary>
        private class NewCaptain
        {
            public Dictionary<int, int> Qualities { get; set; }
            public List<int> Fitted { get; set; }
        }
    }
}
