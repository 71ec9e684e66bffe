using Priderel.Core;
using Skyless.Assets.Code.Skyless.Game.Data;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using Skyless.Game.Data;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public interface ICharacterService
    {
        SkylessCharacter CurrentCharacter { get; set; }

        /// <summary>A new captain with the starting qualities, equipment and world.</summary>
        void CreateCharacter(string name, bool inTutorial, bool firstCaptain, bool harshSurvival);

        /// <summary>A new lineage's first captain, saved at once.</summary>
        void CreateNewSave(string name, bool inTutorial, string lineageFolderName, bool harshSurvival);

        void Save(bool inSpace);

        /// <summary>The possession of the quality whose id the given quality's level names, such
        /// as the locomotive named by the current-locomotive quality.</summary>
        CharacterQPossession GetEquippedQuality(Quality quality);

        /// <summary>Turns on the slots that the current locomotive provides, and only those.</summary>
        void EnsureCorrectSlotsAreActive();

        /// <summary>The weapon fitted in an available weapon slot of that type, or null.</summary>
        IEquipment GetArmament(SlotType type);

        /// <summary>Fits the equipped engine again, so that all who watch the engine slot hear of
        /// it, and the HUD's full steam charge starts empty.</summary>
        void ForceReequipEngine(IHUDController hudController);
    }
}
