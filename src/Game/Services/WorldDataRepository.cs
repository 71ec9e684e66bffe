using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Interfaces;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// The regions in the text asset Data/Regions (JSON), read by Load.
    /// </summary>
    public class WorldDataRepository : IWorldDataRepository
    {
        private List<RegionData> _regions = new List<RegionData>();

        public void Load()
        {
            var options = new JsonSerializerOptions { IncludeFields = true, Converters = { new JsonStringEnumConverter() } };
            _regions = JsonSerializer.Deserialize<List<RegionData>>(Resources.Load<TextAsset>("Data/Regions").text, options);
        }

        public List<RegionData> GetAllRegions()
        {
            return _regions;
        }

        public RegionData GetRegion(Region region)
        {
            return _regions.First(r => r.Id == region.Id);
        }
    }
}
