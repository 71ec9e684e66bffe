using System.Collections.Generic;
using Skyless.Game.Data;

namespace Priderel.Core.DataInterfaces
{
    public interface IEventRepository
    {
        Event Get(int id);

        /// <summary>The events that start a story in the deck, whether or not the character may have them.</summary>
        IList<Event> GetRootEventsForCharacterAndDeck(SkylessCharacter character, int deck);
    }
}
