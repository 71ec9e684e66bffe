/*
 * Broadcasts changes to a captain's state through UniRx subjects: a caller pushes a value with one
 * of the change methods, and each current subscriber of that stream receives it at once, on the
 * caller's thread. Subjects keep no last value, so a subscriber sees only changes pushed after it
 * subscribes.
 */
using System.Collections.Generic;
using Priderel.Core;
using Skyless.Assets.Code.Skyless.Game.Player;
using Skyless.Assets.Code.Skyless.Game.Data;
using UniRx;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public class CharacterObservable : ICharacterObservable
    {
        private readonly Subject<CharacterQPossession> _qualityLevel = new Subject<CharacterQPossession>();
        private readonly Subject<Slot> _equipment = new Subject<Slot>();
        private readonly Subject<Quality> _equipThing = new Subject<Quality>();
        private readonly Subject<int> _heat = new Subject<int>();
        private readonly Subject<float> _fuel = new Subject<float>();
        private readonly Subject<float> _supplies = new Subject<float>();
        private readonly Subject<CharacterStatus> _status = new Subject<CharacterStatus>();
        private readonly Subject<bool> _docking = new Subject<bool>();
        private readonly Subject<bool> _tutorialsEnabled = new Subject<bool>();
        private readonly Subject<List<HeatQualitativeConsequence.ManifestEffect>> _manifestEffects = new Subject<List<HeatQualitativeConsequence.ManifestEffect>>();

        /// <summary>
        /// These are typed only as IObservable, so through them callers can subscribe but cannot
        /// push; pushing goes through the change methods below.
        /// </summary>
        public IObservable<CharacterQPossession> WhenQualityLevelChange => _qualityLevel;
        public IObservable<Slot> WhenEquipmentChange => _equipment;
        public IObservable<Quality> WhenEquipThing => _equipThing;
        public IObservable<int> WhenHeatChange => _heat;
        public IObservable<CharacterStatus> WhenStatusChange => _status;
        public IObservable<List<HeatQualitativeConsequence.ManifestEffect>> WhenManifestEffectChange => _manifestEffects;

        public void QualityLevelChange(CharacterQPossession possession) => _qualityLevel.OnNext(possession);
        public void EquipmentChange(Slot slot) => _equipment.OnNext(slot);
        public void HeatChange(int heat) => _heat.OnNext(heat);
        public void FuelChange(float percentageThroughFuel) => _fuel.OnNext(percentageThroughFuel);
        public void SuppliesChange(float percentageThroughSupply) => _supplies.OnNext(percentageThroughSupply);
        public void DockingChange(bool docked) => _docking.OnNext(docked);
        public void TutorialsEnabledChange(bool enabled) => _tutorialsEnabled.OnNext(enabled);
        public void ManifestEffectChange(List<HeatQualitativeConsequence.ManifestEffect> effects) => _manifestEffects.OnNext(effects);

        public System.IDisposable ObserveQualityChange(Quality quality, System.Action<CharacterQPossession> onChange)
        {
            // Filters the one quality stream down to possessions of the given quality. For
            // example, if the quality asked for is X, a push for a possession of Y is dropped and
            // a push for X reaches onChange. Delivery lasts until the returned handle is disposed.
            return _qualityLevel.Where(p => p.Quality.Equals(quality)).Subscribe(onChange);
        }
    }
}
