/*
 * Checks the equipment service on one captain in three areas: old slot layouts being repaired,
 * slots switched on and off by the current locomotive, and the rules TryEquip and TryUnequip
 * enforce. Tests read slots from the captain's Slots list and outcomes from IsSuccess and Message.
 * Docking is set through game state first, since undocked changes are refused.
 */
using System.Collections.Generic;
using System.Linq;
using Priderel.Core.Provider;
using Priderel.Interfaces.Enums;
using Skyless.Assets.Code.Skyless.Game.Data;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Game.Data;
using Xunit;

namespace Skyless.Tests
{
    public class EquipmentServiceTests : GameTest
    {
        private readonly SkylessCharacter _captain;
        private readonly IEquipmentService _service;
        private readonly IEquipmentLibrary _library;

        public EquipmentServiceTests()
        {
            Get<ICharacterService>().CreateCharacter("Ada", false, false, false);
            _captain = Get<ICharacterService>().CurrentCharacter;
            _service = Get<IEquipmentService>();
            _library = Get<IEquipmentLibrary>();
            // The captain owns equipment qualities 102, 103 and 104 at level 1, so those items can
            // be equipped and verified into slots.
            foreach (var id in new[] { 102, 103, 104 })
                _captain.AcquireQualityAtExplicitLevel(_library.GetByQualityId(id).AssociatedQuality, 1);
        }

        /// <summary>
        /// First throws when no slot matches, so a missing category fails the test at this call.
        /// </summary>
        private Slot First(Category category, SlotType type = SlotType.Primary) =>
            _captain.Slots.First(s => s.Category == category && s.Type == type);

        /// <summary>
        /// Counts active slots per category, in order of each category's first appearance, for
        /// example "Bridge:2" for two bridge slots.
        /// </summary>
        private string Active() => string.Join(" ", _captain.AvailableSlots.GroupBy(s => s.Category).Select(g => $"{g.Key}:{g.Count()}"));

        [Fact]
        public void AnOldSlotLayoutIsRepairedAndItsCompanionSlotGivesWayToTheScout()
        {
            Get<IGameState>().IsDocked.Value = true;
            // A three-slot layout: a secondary LargeWeapon slot, a Companion slot holding item
            // 103, and an engine holding 100. After VerifyCharacterSlots there are 15 slots and no
            // Companion. The last LargeWeapon slot is Primary and the first Scout slot holds item
            // 102.
            _captain.Slots = new List<Slot>
            {
                new Slot { Category = Category.LargeWeapon, Type = SlotType.Secondary },
                new Slot { Category = Category.Companion, Type = SlotType.Primary, EquippedItem = _library.GetByQualityId(103) },
                new Slot { Category = Category.Engine, Type = SlotType.Primary, EquippedItem = _library.GetByQualityId(100) }
            };

            _service.VerifyCharacterSlots();

            Assert.Equal(15, _captain.Slots.Count);
            Assert.DoesNotContain(_captain.Slots, s => s.Category == Category.Companion);
            Assert.Equal(SlotType.Primary, _captain.Slots.Last(s => s.Category == Category.LargeWeapon).Type);
            Assert.Equal(102, First(Category.Scout).EquippedItem.AssociatedQuality.Id);
            // A second verification still leaves 15 slots, so repairing an already repaired layout
            // adds nothing.
            _service.VerifyCharacterSlots();
            Assert.Equal(15, _captain.Slots.Count);
        }

        [Fact]
        public void ASmallLocomotiveTurnsOffItsMissingSlotsAndKeepsTheSmallGun()
        {
            Get<IGameState>().IsDocked.Value = true;
            // CurrentLocomotive is set to 301 and quality 301 is owned.
            // EnsureCorrectSlotsAreActive then deactivates the first SmallWeapon slot, and the gun
            // equipped there turns up in the first LargeWeapon slot.
            Assert.True(_service.TryEquip(First(Category.SmallWeapon), _library.GetByQualityId(103)).IsSuccess);
            _captain.AcquireQualityAtExplicitLevel(Get<IWellKnownQualityProvider>().CurrentLocomotive(), 301);
            _captain.AcquireQualityAtExplicitLevel(Get<Priderel.Core.DataInterfaces.IQualityRepository>().Get(301), 1);

            Get<ICharacterService>().EnsureCorrectSlotsAreActive();

            // One active slot per category, except two for Bridge.
            Assert.Equal("LargeWeapon:1 SmallWeapon:1 Auxiliary:1 Bridge:2 Plating:1 Scout:1 Engine:1", Active());
            Assert.False(First(Category.SmallWeapon).Active);
            Assert.Equal(103, First(Category.LargeWeapon).EquippedItem.AssociatedQuality.Id);
        }

        [Fact]
        public void EquipmentChangesOnlyInPortAndWithinItsRules()
        {
            var gun = _library.GetByQualityId(103);
            // The same kind of equip that succeeds once docked fails here with this message.
            Assert.Equal("You cannot change equipment unless you're docked", _service.TryEquip(First(Category.SmallWeapon), gun).Message);

            Get<IGameState>().IsDocked.Value = true;
            // Once the gun sits in the LargeWeapon slot, equipping it into the SmallWeapon slot
            // fails. Item 104 fails on its requirements, the engine cannot be removed, and Iron is
            // refused because its category is BasicAbility.
            Assert.True(_service.TryEquip(First(Category.LargeWeapon), gun).IsSuccess);
            Assert.False(_service.TryEquip(First(Category.SmallWeapon), gun).IsSuccess);
            Assert.Equal("You do not meet the requirements of Heavy Cannon.", _service.TryEquip(First(Category.LargeWeapon, SlotType.Secondary), _library.GetByQualityId(104)).Message);
            Assert.StartsWith("You cannot remove your engine", _service.TryUnequip(First(Category.Engine)).Message);
            Assert.Equal("Quality 'Iron' isn't categorised as equipment, it's BasicAbility", _service.TryEquip(Get<IWellKnownQualityProvider>().Iron(), true).Message);

            // Equipping plating by its quality raises MaxHull from 50 to 70. Unequipping its slot
            // brings it back to 50.
            var plating = _library.GetByQualityId(101).AssociatedQuality;
            Assert.True(_service.TryEquip(plating, false).IsSuccess);
            Assert.Equal(70, _captain.GetEffectiveQualityLevel(Get<IWellKnownQualityProvider>().MaxHull()));
            Assert.True(_service.TryUnequip(First(Category.Plating)).IsSuccess);
            Assert.Equal(50, _captain.GetEffectiveQualityLevel(Get<IWellKnownQualityProvider>().MaxHull()));
        }
    }
}
