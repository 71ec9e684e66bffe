/*
 * Declares the equipment operations on the captain's slots. Initialise takes the character
 * service, and slot checks and lookups follow. Equipping by slot, equipping by quality (optionally
 * forced) and unequipping each report their outcome as a Result.
 */
using System.Collections.Generic;
using Priderel.Core;
using Priderel.Core.Result;
using Skyless.Assets.Code.Skyless.Game.Data;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public interface IEquipmentService
    {
        void Initialise(ICharacterService characterService);
        IEnumerable<Slot> GetSlots();
        void VerifyCharacterSlots();
        void EnsureLocoAndCharacterSlotsMatch();
        Engine GetEquippedEngine();
        Result TryEquip(Slot slot, IEquipment equipment);
        Result TryEquip(Quality equipmentQuality, bool force);
        Result TryUnequip(Slot slot);
    }
}
