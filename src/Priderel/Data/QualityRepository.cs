/*
 * Reads qualities from a JSON text asset and keeps them by id. Load calls the static ReadAll,
 * swaps the whole table for the result and then sets Ready. Get returns null for an unknown id,
 * and for every id until Load has run.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using System.Text.Json.Serialization;
using Priderel.Core;
using Priderel.Core.DataInterfaces;
using Priderel.Interfaces.Enums;
using UnityEngine;

namespace Skyless.Assets.Code.Priderel.Data
{
    /// <summary>
    /// The qualities of the game, read from the text asset Data/Qualities (a JSON list) by Load.
    /// </summary>
    public class QualityRepository : IQualityRepository
    {
        private const string DataPath = "Data/Qualities";

        private Dictionary<int, Quality> _qualities = new Dictionary<int, Quality>();

        public bool Ready { get; private set; }

        public Quality Get(int id)
        {
            return _qualities.TryGetValue(id, out var quality) ? quality : null;
        }

        public void Load()
        {
            _qualities = ReadAll().ToDictionary(q => q.Id);
            Ready = true;
        }

        /// <summary>
        /// Every quality in the data, with its parent linked.
        /// </summary>
        public static List<Quality> ReadAll()
        {
            // JsonStringEnumConverter lets Category be written by name, such as "Menace", as well
            // as by number.
            var options = new JsonSerializerOptions { Converters = { new JsonStringEnumConverter() } };
            var records = JsonSerializer.Deserialize<List<QualityRecord>>(Resources.Load<TextAsset>(DataPath).text, options);
            // Keyed by Id so the pass below can find parents, and two records with the same Id
            // throw here. Missing dictionaries become empty ones, so callers need no null check.
            var qualities = records.ToDictionary(r => r.Id, r => new Quality
            {
                Id = r.Id,
                Name = r.Name,
                Category = r.Category,
                Image = r.Image,
                LevelDescriptions = r.LevelDescriptions ?? new Dictionary<int, string>(),
                Enhancements = r.Enhancements ?? new Dictionary<int, int>()
            });
            // Parents are linked only once every Quality exists, so a record may name a parent
            // listed after it. A ParentId with no record throws KeyNotFoundException.
            foreach (var record in records.Where(r => r.ParentId.HasValue))
                qualities[record.Id].ParentQuality = qualities[record.ParentId.Value];
            return qualities.Values.ToList();
        }

        private class QualityRecord
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public Category Category { get; set; }
            public int? ParentId { get; set; }
            public string Image { get; set; }
            public Dictionary<int, string> LevelDescriptions { get; set; }
            public Dictionary<int, int> Enhancements { get; set; }
        }
    }
}
