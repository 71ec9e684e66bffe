/*
 * Load parses a JSON text asset into private record types and turns each into an Event.
 * Requirement qualities are resolved through the quality repository during this step, so the
 * quality data must already be loaded. Lookups by id return null for an unknown event. Root events
 * are chosen by deck alone, leaving eligibility to Event.OpenFor.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Priderel.Core;
using Priderel.Core.DataInterfaces;
using Priderel.Core.QAssoc.BaseClasses;
using Skyless.Game.Data;
using UnityEngine;

namespace Skyless.Assets.Code.Priderel.Data
{
    /// <summary>
    /// The events in the text asset Data/Events (JSON), read by Load.
    /// </summary>
    public class EventRepository : IEventRepository
    {
        private readonly IQualityRepository _qualities;
        /// <summary>
        /// Starts empty, so before Load runs Get returns null and decks have no events.
        /// </summary>
        private Dictionary<int, Event> _events = new Dictionary<int, Event>();

        public EventRepository(IQualityRepository qualities)
        {
            _qualities = qualities;
        }

        public void Load()
        {
            // JSON property names must match the record properties exactly, since no options are
            // passed. ToDictionary throws if two records share an Id.
            _events = JsonSerializer.Deserialize<List<EventRecord>>(Resources.Load<TextAsset>("Data/Events").text).ToDictionary(e => e.Id, e => new Event
            {
                Id = e.Id,
                Name = e.Name,
                Deck = e.Deck,
                Distribution = e.Distribution,
                Requirements = e.Requirements.Select(r => new BaseQRequirement { AssociatedQuality = _qualities.Get(r.QualityId), MinLevel = r.MinLevel, MaxLevel = r.MaxLevel }).ToList()
            });
        }

        /// <summary>
        /// Null for an id with no loaded event.
        /// </summary>
        public Event Get(int id)
        {
            return _events.TryGetValue(id, out var e) ? e : null;
        }

        public IList<Event> GetRootEventsForCharacterAndDeck(SkylessCharacter character, int deck)
        {
            // Selection is by deck only. A caller still has to test each event's requirements
            // against the character.
            return _events.Values.Where(e => e.Deck == deck).ToList();
        }

        /// <summary>
        /// Mirrors the JSON shape. When a key is absent, the initial values apply, such as a
        /// Distribution of 1 and an empty requirement list.
        /// </summary>
        private class EventRecord
        {
            public int Id { get; set; }
            public string Name { get; set; }
            public int Deck { get; set; }
            public int Distribution { get; set; } = 1;
            public List<RequirementRecord> Requirements { get; set; } = new List<RequirementRecord>();
        }

        private class RequirementRecord
        {
            public int QualityId { get; set; }
            /// <summary>
            /// A null bound is left open when requirements are checked.
            /// </summary>
            public int? MinLevel { get; set; }
            public int? MaxLevel { get; set; }
        }
    }
}
