using System.Collections.Generic;
using Priderel.Core;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public interface IStoryletDecksLibrary
    {
        IEnumerable<DeckPeriod> GetDeckPeriods();

        /// <summary>Seconds to the deck's next draw, picked within its period.</summary>
        float GetTime(int deck);
    }
}
