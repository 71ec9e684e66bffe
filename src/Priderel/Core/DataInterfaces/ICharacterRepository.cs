using Skyless.Game.Data;

namespace Priderel.Core.DataInterfaces
{
    /// <summary>
    /// Where and how captains are saved: JSON files in the lineage's folder under the data folder.
    /// </summary>
    public interface ICharacterRepository
    {
        /// <summary>The captain's state as the JSON a save holds.</summary>
        string GenerateRawSaveData(SkylessCharacter character);

        /// <summary>The path of a save made in space (or else in port), by hand (or else automatically).</summary>
        string GetSaveFileName(bool inSpace, string lineageFolderName, bool manual);

        /// <summary>The path of the short summary shown when choosing a save.</summary>
        string GetSnippetFileName(string lineageFolderName, bool manual);

        void Save(SkylessCharacter character, bool inSpace);
    }
}
