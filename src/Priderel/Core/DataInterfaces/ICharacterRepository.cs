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

        /// <summary>The file of the save made in space (or else in port): its full path, or only its name.</summary>
        string GetSaveFileName(bool inSpace, string lineageFolderName, bool fullPath);

        /// <summary>The file of the short summary shown when choosing a save: its full path, or only its name.</summary>
        string GetSnippetFileName(string lineageFolderName, bool fullPath);

        void Save(SkylessCharacter character, bool inSpace);
    }
}
