/*
 * Gives the current captain one level of each equipment quality brought by a DLC installed on
 * Steam, skipping any quality the captain already holds at any level. It reads the DLC list from
 * its text asset on each call and needs a current captain.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Skyless.Assets.Code.Skyless.Game.Data;
using Steamworks;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// The DLC of the text asset Data/Dlc (JSON): each with its app id on the platform and the names
    /// of the equipment it brings.
    /// </summary>
    public class DlcService : IDlcService
    {
        private readonly ICharacterService _characterService;
        private readonly IEquipmentLibrary _equipmentLibrary;

        public DlcService(ICharacterService characterService, IEquipmentLibrary equipmentLibrary)
        {
            _characterService = characterService;
            _equipmentLibrary = equipmentLibrary;
        }

        public void AssignDlcItems()
        {
            // IncludeFields is needed because Dlc declares public fields, which System.Text.Json
            // skips by default.
            var dlcs = JsonSerializer.Deserialize<List<Dlc>>(Resources.Load<TextAsset>("Data/Dlc").text, new JsonSerializerOptions { IncludeFields = true });
            var captain = _characterService.CurrentCharacter;
            // Asks the Steam client whether each app id is installed, so Steam must be
            // initialised; DLC that is not installed adds nothing.
            foreach (var item in dlcs.Where(d => SteamApps.BIsDlcInstalled(new AppId_t(d.AppId))).SelectMany(d => d.Items))
            {
                // Items match equipment by quality name; First throws if a listed name has no
                // equipment in the library.
                var quality = _equipmentLibrary.Equipment.First(e => e.AssociatedQuality.Name == item.Name).AssociatedQuality;
                if (!captain.HasQualityAtAll(quality))
                    captain.AcquireQuality(quality, 1);
            }
        }

        private class Dlc
        {
            public uint AppId;
            public List<DlcItemData> Items;
        }
    }
}
