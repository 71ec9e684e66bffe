/*
 * Reads the deck periods once, when the instance is built, and hands out that same list. GetTime
 * picks a random time within the deck's period. An unknown deck number makes First throw
 * InvalidOperationException.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Priderel.Core;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// The decks of the text asset Data/Decks (JSON).
    /// </summary>
    public class StoryletDecksLibrary : IStoryletDecksLibrary
    {
        private readonly List<DeckPeriod> _periods =
            JsonSerializer.Deserialize<List<DeckPeriod>>(Resources.Load<TextAsset>("Data/Decks").text);

        public IEnumerable<DeckPeriod> GetDeckPeriods()
        {
            return _periods;
        }

        public float GetTime(int deck)
        {
            var period = _periods.First(p => p.Deck == deck);
            // Unity's float Range includes both ends: a period of 30 to 90 gives a value from 30
            // to 90.
            return Random.Range(period.MinTime, period.MaxTime);
        }
    }
}
