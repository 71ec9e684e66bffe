/*
 * Reads the locomotive table once, in the constructor, with a string-enum converter, and keys each
 * locomotive's per-category slot counts by its quality id. ReturnSlotCategoryCount indexes that
 * table directly. An unknown locomotive id therefore throws KeyNotFoundException, while a category
 * that is missing from a known locomotive gives 0.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Priderel.Interfaces.Enums;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// The locomotives in the text asset Data/Locomotives: each one's slot count per category.
    /// </summary>
    public class PlayerShipService : IPlayerShipService
    {
        private readonly Dictionary<int, Dictionary<Category, int>> _slots;

        public PlayerShipService()
        {
            var options = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };
            // A repeated QualityId makes ToDictionary throw, and construction fails.
            _slots = JsonSerializer.Deserialize<List<Locomotive>>(Resources.Load<TextAsset>("Data/Locomotives").text, options)
                .ToDictionary(l => l.QualityId, l => l.Slots);
        }

        public int ReturnSlotCategoryCount(int locomotiveQualityId, Category category)
        {
            return _slots[locomotiveQualityId].TryGetValue(category, out var count) ? count : 0;
        }

        private class Locomotive
        {
            public int QualityId { get; set; }
            public Dictionary<Category, int> Slots { get; set; }
        }
    }
}
