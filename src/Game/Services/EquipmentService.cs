/*
 * Manages the current character's ship equipment slots and what is equipped in them. It builds the
 * default slot layout, adds missing slots and removes a Companion slot from a character's slot
 * list, and switches off slots that the current locomotive does not provide. Equip and unequip
 * requests go through checks before the character does the work; the checked paths need the ship
 * to be docked. Initialise must run after construction, because nearly every method reads
 * _characterService, and it subscribes to equip events. EnsureLocoAndCharacterSlotsMatch drives
 * RemoveSlot category by category, and _smallWep and _twoSmallWep carry weapons across those calls
 * so they can be put back afterwards.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Priderel.Core;
using Priderel.Core.Provider;
using Priderel.Core.Result;
using Priderel.Interfaces.Enums;
using Skyless.Assets.Code.Skyless.Game.Data;
using Skyless.Game.Data;
using UniRx;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Services
{   
    public class EquipmentService : IEquipmentService
    {
        private readonly IEquipmentLibrary _equipmentLibrary;
        private readonly IGameState _gameState;
        private readonly IPlayerShipService _playerShipService;
        private readonly IWellKnownQualityProvider _wellKnownQualityProvider;
        /// <summary>
        /// Source of the WhenEquipThing events that Initialise subscribes to.
        /// </summary>
        private readonly ICharacterObservable _charOb;
        private readonly IUIRedrawService _redrawService;
        

        /// <summary>
        /// Set in Initialise rather than the constructor, so it stays null until Initialise runs
        /// and methods that read it throw before then.
        /// </summary>
        private ICharacterService _characterService;

        private List<Quality> _allQualitiesRequiredByEquipment;
        private bool _initialised = false;

        /// <summary>
        /// Weapons taken from weapon slots during RemoveSlot passes, waiting for
        /// ReEquipSmallWeapons to put them back. It is replaced with an empty list at the start of
        /// each EnsureLocoAndCharacterSlotsMatch, so the LargeWeapon and SmallWeapon passes of one
        /// run share it.
        /// </summary>
        private List<IEquipment> _twoSmallWep = new List<IEquipment>();

        /// <summary>
        /// The small weapon found in the first Primary slot holding an item, captured before slots
        /// are rechecked. RemoveSlot moves it into the LargeWeapon primary slot when exactly one
        /// SmallWeapon slot is lost.
        /// </summary>
        private IEquipment _smallWep = null;

        /// <summary>
        /// Holds the subscription created in Initialise.
        /// </summary>
        private IDisposable _disposable;
        

        /// <summary>
        /// Stores dependencies only; the character service arrives later through Initialise, which
        /// avoids needing it at construction time.
        /// </summary>
        public EquipmentService(IEquipmentLibrary equipmentLibrary, IGameState gameState, IPlayerShipService playerShipService, IWellKnownQualityProvider wellKnownQualityProvider,IUIRedrawService redrawService, ICharacterObservable charOb)
        {
            _equipmentLibrary = equipmentLibrary;
            _gameState = gameState;
            _playerShipService = playerShipService;
            _wellKnownQualityProvider = wellKnownQualityProvider;
            _redrawService = redrawService;
            _charOb = charOb;
           
        }
        /// <summary>
        /// Every quality pushed on WhenEquipThing is routed to SomethingEquipped from here on.
        /// </summary>
        public void Initialise(ICharacterService characterService)
        {
            _characterService = characterService;

            _disposable=_charOb.WhenEquipThing.Subscribe(x => SomethingEquipped(x));
        }

        /// <summary>
        /// Non-equipment categories are ignored. ForceTryEquip is used, so these equips happen
        /// whether or not the ship is docked, and the item goes into the first slot of the matching
        /// category in list order.
        /// </summary>
        private void SomethingEquipped(Quality quality)
        {
            if (quality.Category.IsEquipmentCategory())
            {
                ForceTryEquip(_characterService.CurrentCharacter.Slots.FirstOrDefault(y => y.Category == quality.Category),
                    _equipmentLibrary.GetByQualityId(quality.Id));
            }
        }

        /// <summary>
        /// Default layout of 15 slots: LargeWeapon and SmallWeapon each get one Primary and one
        /// Secondary, Auxiliary, Bridge and Plating get three Primary slots each, and Scout and
        /// Engine one each. A new list is built on every call, so callers may change it freely.
        /// VerifyCharacterSlots uses its count of 15 as a threshold.
        /// </summary>
        public IEnumerable<Slot> GetSlots()
        {
            return new List<Slot>()
            {
                new Slot(){Category = Category.LargeWeapon,Type = SlotType.Primary},
                new Slot(){Category = Category.SmallWeapon,Type = SlotType.Primary},
                new Slot(){Category = Category.LargeWeapon,Type = SlotType.Secondary},
                new Slot(){Category = Category.SmallWeapon,Type = SlotType.Secondary},
                new Slot(){Category = Category.Auxiliary,Type = SlotType.Primary},
                new Slot(){Category = Category.Auxiliary,Type = SlotType.Primary},
                new Slot(){Category = Category.Auxiliary,Type = SlotType.Primary},
                new Slot(){Category = Category.Bridge,Type = SlotType.Primary},
                new Slot(){Category = Category.Bridge,Type = SlotType.Primary},
                new Slot(){Category = Category.Bridge,Type = SlotType.Primary},
                new Slot(){Category = Category.Plating,Type = SlotType.Primary},
                new Slot(){Category = Category.Plating,Type = SlotType.Primary},
                new Slot(){Category = Category.Plating,Type = SlotType.Primary},
                new Slot(){Category = Category.Scout,Type = SlotType.Primary},
                new Slot(){Category = Category.Engine,Type = SlotType.Primary},
            };
        }

        /// <summary>
        /// Does nothing unless the character has fewer than 15 slots or holds a Companion slot. It
        /// then tops each category up to the default layout and only ever removes the Companion
        /// slot; surplus slots in other categories are left alone. For example, a character with 14
        /// slots and no Engine slot gains one Engine slot.
        /// </summary>
        public void VerifyCharacterSlots()
        {
            if (_characterService.CurrentCharacter.Slots.Count < GetSlots().Count() || _characterService.CurrentCharacter.Slots.Any(x=> x.Category==Category.Companion))
            {
                // Where is deferred, so each Count and Any call here re-reads the live slot list.
                var largeWeaponSlots = _characterService.CurrentCharacter.Slots.Where(x => x.Category == Category.LargeWeapon);
                if (largeWeaponSlots.Count() < 2)
                {
                    if (largeWeaponSlots.Any()==false)
                    {
                        _characterService.CurrentCharacter.Slots.Add(new Slot()
                            {Category = Category.LargeWeapon, Type = SlotType.Primary});
                            _characterService.CurrentCharacter.Slots.Add(new Slot()
                                {Category = Category.LargeWeapon, Type = SlotType.Secondary});
                    }
                    else
                    {
                        // Exactly one LargeWeapon slot exists at this point, so the opposite type
                        // is added; an existing Secondary slot causes a Primary slot to be added.
                        var existingSlot =
                            _characterService.CurrentCharacter.Slots.FirstOrDefault(x =>
                                x.Category == Category.LargeWeapon);
                        var missingType = existingSlot.Type == SlotType.Primary
                            ? SlotType.Secondary
                            : SlotType.Primary;
                        _characterService.CurrentCharacter.Slots.Add(new Slot()
                            {Category = Category.LargeWeapon, Type = missingType});
                    }
                }
                var smallWeaponSlots = _characterService.CurrentCharacter.Slots.Where(x => x.Category == Category.SmallWeapon);
                if (smallWeaponSlots.Count() < 2)
                {
                    if (smallWeaponSlots.Any()==false)
                    {
                        _characterService.CurrentCharacter.Slots.Add(new Slot()
                            {Category = Category.SmallWeapon, Type = SlotType.Primary});
                            _characterService.CurrentCharacter.Slots.Add(new Slot()
                                {Category = Category.SmallWeapon, Type = SlotType.Secondary});
                    }
                    else
                    {
                        // Same rule as for large weapons: the single existing SmallWeapon slot
                        // decides which type is added.
                        var existingSlot =
                            _characterService.CurrentCharacter.Slots.FirstOrDefault(x =>
                                x.Category == Category.SmallWeapon);
                        var missingType = existingSlot.Type == SlotType.Primary
                            ? SlotType.Secondary
                            : SlotType.Primary;
                        _characterService.CurrentCharacter.Slots.Add(new Slot()
                            {Category = Category.SmallWeapon, Type = missingType});
                    }

                }
                var scoutSlots = _characterService.CurrentCharacter.Slots.Where(x => x.Category == Category.Scout);
                // missing is 1 minus the current count, so with one or more Scout slots it is zero
                // or negative and the loop never runs. The Scout slot is ensured before the
                // Companion is handled, so a scout item has somewhere to go.
                for (int i = 0, missing = 1 - scoutSlots.Count(); i < missing; i++)
                {
                    _characterService.CurrentCharacter.Slots.Add(new Slot()
                            {Category = Category.Scout, Type = SlotType.Primary});
                }

                var companionSlot = _characterService.CurrentCharacter.Slots.FirstOrDefault(x => x.Category == Category.Companion);
           

                // The Companion slot is emptied and taken out of the list. The first owned scout
                // item not already slotted then goes into the first Scout slot. Both steps use the
                // docked-only TryUnequip and TryEquip, and the slot is removed whatever TryUnequip
                // returns.
                if (companionSlot != null)
                {
                    TryUnequip(_characterService.CurrentCharacter.Slots.FirstOrDefault(x => x.Category==Category.Companion));
                    companionSlot =
                        _characterService.CurrentCharacter.Slots.FirstOrDefault(x => x.Category == Category.Companion);
                    _characterService.CurrentCharacter.Slots.Remove(companionSlot);
                    // Computed after the removal, so the companion's item counts as unslotted
                    // here.
                    var unslotted = GetUnslottedEquipment(_characterService.CurrentCharacter);
                    var newScout = unslotted.FirstOrDefault(x => x.AssociatedQuality.Category == Category.Scout);
                    if (newScout!=null)
                    {
                        TryEquip(_characterService.CurrentCharacter.Slots.FirstOrDefault(x=>x.Category==Category.Scout),newScout);                           
                    }
                }


                var auxiliarySlots = _characterService.CurrentCharacter.Slots.Where(x => x.Category == Category.Auxiliary);
                // Tops Auxiliary up to three; with one existing slot, missing is 2 and two slots
                // are added. Bridge, Plating and Engine below follow the same pattern with their
                // own targets.
                for (int i = 0, missing = 3 - auxiliarySlots.Count(); i < missing; i++)
                {
                    _characterService.CurrentCharacter.Slots.Add(new Slot()
                            {Category = Category.Auxiliary, Type = SlotType.Primary});
                }
                var bridgeSlots = _characterService.CurrentCharacter.Slots.Where(x => x.Category == Category.Bridge);
                for (int i = 0, missing = 3 - bridgeSlots.Count(); i < missing; i++)
                {
                    _characterService.CurrentCharacter.Slots.Add(new Slot()
                            {Category = Category.Bridge, Type = SlotType.Primary});
                }
                var platingSlots = _characterService.CurrentCharacter.Slots.Where(x => x.Category == Category.Plating);
                for (int i = 0, missing = 3 - platingSlots.Count(); i < missing; i++)
                {
                    _characterService.CurrentCharacter.Slots.Add(new Slot()
                            {Category = Category.Plating, Type = SlotType.Primary});
                }
                var engineSlots = _characterService.CurrentCharacter.Slots.Where(x => x.Category == Category.Engine);
                for (int i = 0, missing = 1 - engineSlots.Count(); i < missing; i++)
                {
                    _characterService.CurrentCharacter.Slots.Add(new Slot()
                            {Category = Category.Engine, Type = SlotType.Primary});
                }
            }
        }

        /// <summary>
        /// Switches off the trailing slots of one category beyond what the equipped locomotive
        /// provides and unequips their items. diff is the character's slot count minus the ship's
        /// count for this category. For example, 3 Bridge slots against a ship providing 2 gives
        /// diff 1, so the last Bridge slot is switched off and emptied. If the ship provides more
        /// slots than the character has, diff is negative and nothing is switched off.
        /// </summary>
        private void RemoveSlot(Category cat)
        {
            List<Slot> categorySlots = _characterService.CurrentCharacter.Slots.Where(x => x.Category == cat).ToList();
            int firstCount = categorySlots.Count;
            // The ship's count for this category comes from the quality currently equipped as the
            // locomotive.
            int shipSlots = _playerShipService.ReturnSlotCategoryCount(_characterService.GetEquippedQuality(_wellKnownQualityProvider.CurrentLocomotive()).QualityId,cat);
            int diff = (categorySlots.Count - shipSlots);
            if (shipSlots == 0)
            {
                diff = firstCount;
            }
            

            // When the ship provides two large slots, every item in the LargeWeapon slots is
            // queued, whatever its category, so the SmallWeapon pass can re-equip it later.
            if (shipSlots==2 && cat==Category.LargeWeapon)
            {
                foreach (Slot sl in categorySlots)
                {
                    if (sl.EquippedItem!=null)
                    {
                        _twoSmallWep.Add(sl.EquippedItem);
                    }
                }
                
            }
            if (cat == Category.SmallWeapon || cat == Category.LargeWeapon)
            {
                // Losing exactly one weapon slot is handled on its own and returns early, so the
                // trailing loop and ReEquipSmallWeapons do not run. For SmallWeapon, the Primary
                // slot is switched off and the first slot in list order is emptied, then _smallWep
                // is moved to the LargeWeapon primary slot. For LargeWeapon, the Secondary slot is
                // switched off and the second slot in list order is emptied.
                if (diff == 1)
                {
                    if (cat == Category.SmallWeapon)
                    { 
                        categorySlots.FirstOrDefault(x => x.Type == SlotType.Primary).Active = false;
                        if (categorySlots[0].EquippedItem != null)
                        {
                            TryUnequip(categorySlots[0]);
                        }

                        if (_smallWep!=null)
                        {
                            TryEquip(_characterService.CurrentCharacter.Slots.FirstOrDefault(x => x.Type==SlotType.Primary && x.Category==Category.LargeWeapon),_smallWep);
                        }
                       
                    }

                    if (cat == Category.LargeWeapon)
                    {
                        categorySlots.FirstOrDefault(x => x.Type == SlotType.Secondary).Active = false;
                        if (categorySlots[1].EquippedItem != null)
                        {
                            TryUnequip(categorySlots[1]);
                        }
                    }
                   
                    return;

                }
            }

            if (cat == Category.SmallWeapon)
            {
                // Both SmallWeapon slots are about to go, so their items are queued before the
                // loop below unequips them.
                if (diff == 2)
                {
                    if (categorySlots[0].EquippedItem != null)
                    {
                        _twoSmallWep.Add(categorySlots[0].EquippedItem);
                    }

                    if (categorySlots[1].EquippedItem != null)
                    {
                        _twoSmallWep.Add(categorySlots[1].EquippedItem);
                    }
                }
            }
           
            if (cat == Category.LargeWeapon)
            {
                // Both LargeWeapon slots are about to go. Only items whose quality is SmallWeapon
                // are queued, so large weapons in those slots are dropped.
                if (diff == 2)
                {
                    if (categorySlots[0].EquippedItem != null && categorySlots[0].EquippedItem.AssociatedQuality.Category==Category.SmallWeapon)
                    {
                        _twoSmallWep.Add(categorySlots[0].EquippedItem);
                    }

                    if (categorySlots[1].EquippedItem != null && categorySlots[1].EquippedItem.AssociatedQuality.Category==Category.SmallWeapon)
                    {
                        _twoSmallWep.Add(categorySlots[1].EquippedItem);
                    }
                }
            }
        
            // Walks backward from the end of the category list. With 3 slots and diff 2, indexes 2
            // and 1 are switched off and emptied, and index 0 stays active.
            for (int i = 0; i < diff; i++)
            {
                int index = categorySlots.Count - 1 - i;
                categorySlots[index].Active = false;
                if (categorySlots[index].EquippedItem!=null)
                {
                    TryUnequip(categorySlots[index]);
                }
            }

            // Moves the kept small weapons into the LargeWeapon slots when SmallWeapon slots were
            // turned off. This happens only after the LargeWeapon pass has already run.
            if (cat==Category.SmallWeapon && diff!=0)
            {
                ReEquipSmallWeapons(true);
            }

            // No SmallWeapon slots were lost, so queued items go back into the SmallWeapon slots
            // themselves.
            if (cat==Category.SmallWeapon && diff==0)
            {
                ReEquipSmallWeapons(false);
            }
        }

        /// <summary>
        /// The first queued item goes into the Primary slot of the target category and the second
        /// into its Secondary slot; further entries are ignored. toLargeSlot selects LargeWeapon
        /// rather than SmallWeapon as the target.
        /// </summary>
        private void ReEquipSmallWeapons(bool toLargeSlot)
        {
            if (_twoSmallWep.Count>0)
            {
                TryEquip(_characterService.CurrentCharacter.Slots.FirstOrDefault(x => x.Type==SlotType.Primary && x.Category== (toLargeSlot ? Category.LargeWeapon : Category.SmallWeapon) ) , _twoSmallWep[0]);
                if (_twoSmallWep.Count>1)
                {
                    TryEquip(_characterService.CurrentCharacter.Slots.FirstOrDefault(x => x.Type==SlotType.Secondary && x.Category== (toLargeSlot ? Category.LargeWeapon : Category.SmallWeapon) ) , _twoSmallWep[1]);
                }
            }
        }

        /// <summary>
        /// Brings active slots into line with the current locomotive. All slots are switched back
        /// on first, so earlier deactivations do not carry over. RemoveSlot then runs for
        /// LargeWeapon before SmallWeapon, because the SmallWeapon pass uses what the LargeWeapon
        /// pass queued. Scout and Engine are not passed through RemoveSlot and stay active.
        /// </summary>
        public void EnsureLocoAndCharacterSlotsMatch()
        {
            _smallWep = null;
            // Takes the first Primary slot of any category that holds an item, in list order; its
            // item is kept only if it is a small weapon.
            var primarySlot = _characterService.CurrentCharacter.Slots.FirstOrDefault(x => x.Type == SlotType.Primary && x.EquippedItem!=null);
            if (primarySlot!=null)
            {
                if (primarySlot.EquippedItem.AssociatedQuality.Category == Category.SmallWeapon)
                {
                    _smallWep = primarySlot.EquippedItem;
                }
                
                
                
            }
            
            
            _twoSmallWep = new List<IEquipment>();
            _characterService.CurrentCharacter.Slots.ForEach(x=>x.Active=true);
            
            RemoveSlot(Category.LargeWeapon);
            RemoveSlot(Category.SmallWeapon);
            RemoveSlot(Category.Auxiliary);
            RemoveSlot(Category.Bridge);
            RemoveSlot(Category.Plating);
            

          
        }

       

        /// <summary>
        /// Expects a Scout slot in AvailableSlots; with none, FirstOrDefault yields null and the
        /// dereference throws.
        /// </summary>
        public bool ScoutEquipped()
        {
            var scoutSlot=_characterService.CurrentCharacter.AvailableSlots.FirstOrDefault(x => x.Category == Category.Scout);
            return scoutSlot.EquippedItem != null;
        }

        /// <summary>
        /// Returns null when the engine slot is empty or holds something that is not an Engine; a
        /// missing engine slot throws, as in ScoutEquipped.
        /// </summary>
        public Engine GetEquippedEngine()
        {
            var engineSlot=_characterService.CurrentCharacter.AvailableSlots.FirstOrDefault(x => x.Category == Category.Engine);
            return engineSlot.EquippedItem as Engine;
        }
        
        /// <summary>
        /// A small weapon counts as placeable if any LargeWeapon slot is available as well,
        /// matching the way small weapons are re-equipped into large slots above.
        /// </summary>
        public bool IsSlotCategory(Category cat)
        {

            if (cat==Category.SmallWeapon)
            {
                return _characterService.CurrentCharacter.AvailableSlots.Any(x=>x.Category==Category.SmallWeapon||x.Category==Category.LargeWeapon);
            }
            
            return _characterService.CurrentCharacter.AvailableSlots.Any(x=>x.Category==cat);
        }
        
        /// <summary>
        /// Counts available slots whose item has this quality id, so two slots holding the same
        /// equipment give 2.
        /// </summary>
        public int CurrentlySlottedQuantityGivenCharacterAndId(SkylessCharacter character,int id)
        {
            return character.AvailableSlots.Where(x => x.EquippedItem != null)
                .Where(x => x.EquippedItem.AssociatedQuality.Id == id).Count();
        }

        public IEnumerable<IEquipment> ReturnAllOwnedEquipment(SkylessCharacter character)
        {
            return _equipmentLibrary.Equipment.Where(x => character.HasQualityAtAll(x.AssociatedQuality)).ToList();
        }
        
        /// <summary>
        /// Each owned item is counted once by default, slotted items are removed, and spare copies
        /// are added back. Worked examples: owning 3 with 1 slotted gives 0 base entries plus 2
        /// spares, so 2 in total; owning 3 with none slotted keeps the base entry plus 2 spares, so
        /// 3 in total; owning 1 that is slotted gives none.
        /// </summary>
        public IEnumerable<IEquipment> GetUnslottedEquipment(SkylessCharacter character)
        {
            var equipment= _equipmentLibrary.Equipment.Where(x => character.HasQualityAtAll(x.AssociatedQuality)).ToList();

            var spareCopies = new List<IEquipment>();
            foreach (IEquipment eq in equipment)
            {
                // The unmodified quality level is used as the number of copies owned.
                var ownedQuantity = character.GetUnmodifiedQualityLevel(eq.AssociatedQuality);
                var slottedQuantity = CurrentlySlottedQuantityGivenCharacterAndId(character, eq.AssociatedQuality.Id);
                if (slottedQuantity>0)
                {
                    var diff = ownedQuantity - slottedQuantity;
                    if (diff>0)
                    {
                        for (int i = 0; i < diff; i++)
                        {
                            spareCopies.Add(eq); 
                        } 
                    }
                }
                else
                {
                    // An unslotted item already has its base entry in equipment, so only
                    // ownedQuantity minus 1 extra copies are added.
                    for (int i = 0; i < ownedQuantity-1; i++)
                    {
                        spareCopies.Add(eq);    
                    }
                    
                }
            }

            foreach (Slot slot in character.AvailableSlots.Where(x=>x.EquippedItem!=null))
            {
                // Removes every entry that shares an id with a slotted item. Spare copies come
                // back only through spareCopies.
                equipment.RemoveAll(x => x.AssociatedQuality.Id == slot.EquippedItem.AssociatedQuality.Id);
            }

            if (spareCopies.Count>0)
            {
                equipment.AddRange(spareCopies);
            }
          

            return equipment;
        }


        /// <summary>
        /// Fails without a current character, when not docked, or for an Engine slot. Enhancements
        /// are re-evaluated after every attempt that reaches the character, whether it succeeds or
        /// fails.
        /// </summary>
        public Result TryUnequip(Slot slot)
        {
            if (_characterService.CurrentCharacter == null)
            {
                return Result.Failure("There is no CurrentCharacter on CharacterService.");
            }

            if (!_gameState.IsDocked.Value)
            {
                return Result.Failure("You cannot change equipment unless you're docked.");
            }

            if (slot.Category == Category.Engine)
            {
                return Result.Failure("You cannot remove your engine. You could, however, replace it with another one.");
            }

            var result = _characterService.CurrentCharacter.TryUnequip(slot, false);
            _characterService.CurrentCharacter.ReevaluateEnhancements();
            return result;
        }

        /// <summary>
        /// Same checks as TryUnequip except the Engine rule, so an engine can be replaced by
        /// equipping another.
        /// </summary>
        public Result TryEquip(Slot slot, IEquipment equipment)
        {
            if (_characterService.CurrentCharacter == null)
            {
                return Result.Failure("There is no CurrentCharacter on CharacterService");
            }

            if (!_gameState.IsDocked.Value)
            {
                return Result.Failure("You cannot change equipment unless you're docked");
            }

            var result = _characterService.CurrentCharacter.TryEquip(slot, equipment, false);
            _characterService.CurrentCharacter.ReevaluateEnhancements();
            return result;
        }

        
        /// <summary>
        /// Skips the docked check and is otherwise identical to TryEquip. SomethingEquipped and the
        /// forced path of TryEquip with a quality rely on it.
        /// </summary>
        public Result ForceTryEquip(Slot slot, IEquipment equipment)
        {
            if (_characterService.CurrentCharacter == null)
            {
                return Result.Failure("There is no CurrentCharacter on CharacterService");
            }
            var result = _characterService.CurrentCharacter.TryEquip(slot, equipment, false);
            _characterService.CurrentCharacter.ReevaluateEnhancements();
            return result;
        }


        /// <summary>
        /// Picks the first slot of the quality's category from Slots, not AvailableSlots, whether
        /// or not that slot is occupied or active. It fails for non-equipment categories, a missing
        /// slot or unknown equipment. force chooses ForceTryEquip, which skips the docked check.
        /// </summary>
        public Result TryEquip(Quality equipmentQuality,bool force)
        {
            if (!equipmentQuality.Category.IsEquipmentCategory())
            {
                return Result.Failure("Quality '" + equipmentQuality.Name + "' isn't categorised as equipment, it's "+equipmentQuality.Category);
            }

          
            
            var slot= _characterService.CurrentCharacter.Slots.FirstOrDefault(x => x.Category == equipmentQuality.Category);
            if (slot == null)
            {
                return Result.Failure("Ship has no slot of category "+equipmentQuality.Category);
            }

            var equipment = _equipmentLibrary.GetByQualityId(equipmentQuality.Id);
            if (equipment == null)
            {
                return Result.Failure("Could not find equipment with quality ID " + equipmentQuality.Id);
            }

            if (force)
            {
                return ForceTryEquip(slot, equipment);
            }

            return TryEquip(slot, equipment);
        }
    }
}
