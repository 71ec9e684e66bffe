/*
 * Turns a character into JSON by serialising an anonymous object, and saves it under the
 * persistent data path in a folder named after its lineage. Save picks space.json or port.json by
 * where the save was made, and also writes a short snippet.json summary. The file name methods
 * return a bare name or a full path so the same names serve both lookups and writes.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using Priderel.Core.DataInterfaces;
using Skyless.Game.Data;
using UnityEngine;

namespace Skyless.Assets.Code.Priderel.Data
{
    public class CharacterRepository : ICharacterRepository
    {
        /// <summary>
        /// Anonymous property names become the JSON keys as written, and enums are stored as their
        /// names. Dictionary keys are quality ids turned into strings, because JSON object keys
        /// must be strings.
        /// </summary>
        public string GenerateRawSaveData(SkylessCharacter c)
        {
            // GeneratedWorld is read directly, so the character must have one before saving.
            var world = c.GeneratedWorld;
            return JsonSerializer.Serialize(new
            {
                c.Name,
                c.LineageFolderName,
                c.FirstCaptain,
                c.SurvivalDiff,
                c.Heat,
                OverheatState = c.OverheatState.ToString(),
                c.PercentageThroughFuel,
                c.PercentageThroughSupply,
                c.PlayerAwaitingPlacement,
                c.HasViewedChartWarning,
                c.TutorialState.TutorialsDisabled,
                Qualities = c.QualitiesPossessedDictionary().Values.ToDictionary(p => p.QualityId.ToString(), p => p.Level),
                Slots = c.Slots.Select(s => new { Category = s.Category.ToString(), Type = s.Type.ToString(), s.Active, Equipped = s.EquippedItem?.AssociatedQuality.Id }),
                BankedItems = c.BankedItems.ToDictionary(b => b.Key.Id.ToString(), b => b.Value),
                World = new
                {
                    world.CurrentRegionId,
                    world.CurrentPortId,
                    Segment = world.CurrentSegmentPosition == null ? null : new[] { world.CurrentSegmentPosition.Ring, world.CurrentSegmentPosition.Index },
                    world.LocationName
                }
            });
        }

        /// <summary>
        /// For lineage folder L with inSpace true and fullPath true, the result is
        /// persistentDataPath/L/space.json. With fullPath false it is just space.json.
        /// </summary>
        public string GetSaveFileName(bool inSpace, string lineageFolderName, bool fullPath)
        {
            return InFolder(inSpace ? "space.json" : "port.json", lineageFolderName, fullPath);
        }

        public string GetSnippetFileName(string lineageFolderName, bool fullPath)
        {
            return InFolder("snippet.json", lineageFolderName, fullPath);
        }

        private static string InFolder(string fileName, string lineageFolderName, bool fullPath)
        {
            return fullPath ? Path.Combine(Application.persistentDataPath, lineageFolderName, fileName) : fileName;
        }

        public void Save(SkylessCharacter character, bool inSpace)
        {
            var path = GetSaveFileName(inSpace, character.LineageFolderName, true);
            // Creates the lineage folder if needed. When the folder already exists this does
            // nothing, so a first save and a later one follow the same path.
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // Overwrites any earlier save of the same kind. Space and port saves live in separate
            // files.
            File.WriteAllText(path, GenerateRawSaveData(character));
            // Written after the main save, so if that write throws, the snippet is left as it was.
            File.WriteAllText(GetSnippetFileName(character.LineageFolderName, true), JsonSerializer.Serialize(new
            {
                character.Name,
                character.GeneratedWorld.LocationName,
                SavedInSpace = inSpace
            }));
        }
    }
}
