using System.Collections.Generic;
using Priderel.Core;
using Skyless.Assets.Code.Skyless.Game.Player;
using Skyless.Assets.Code.Skyless.Game.Data;
using UniRx;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// Tells the rest of the game when the captain changes: the change methods send, the When
    /// streams receive.
    /// </summary>
    public interface ICharacterObservable
    {
        IObservable<CharacterQPossession> WhenQualityLevelChange { get; }
        IObservable<Slot> WhenEquipmentChange { get; }
        IObservable<Quality> WhenEquipThing { get; }
        IObservable<int> WhenHeatChange { get; }
        IObservable<CharacterStatus> WhenStatusChange { get; }
        IObservable<List<HeatQualitativeConsequence.ManifestEffect>> WhenManifestEffectChange { get; }

        void QualityLevelChange(CharacterQPossession possession);
        void EquipmentChange(Slot slot);
        void HeatChange(int heat);
        void FuelChange(float percentageThroughFuel);
        void SuppliesChange(float percentageThroughSupply);
        void DockingChange(bool docked);
        void TutorialsEnabledChange(bool enabled);
        void ManifestEffectChange(List<HeatQualitativeConsequence.ManifestEffect> effects);

        /// <summary>Calls the action each time that quality's level changes.</summary>
        System.IDisposable ObserveQualityChange(Quality quality, System.Action<CharacterQPossession> onChange);
    }
}
