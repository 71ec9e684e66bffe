/*
 * Points the current captain's AtEvent at the event that the repository returns for an id.
 * CheckForStartingEvent looks up the saved event again by its own id, so AtEvent is replaced with
 * whatever the repository now gives for that id.
 */
using Priderel.Core.DataInterfaces;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public class StoryletController : IStoryletController
    {
        private readonly ICharacterService _characterService;
        private readonly IEventRepository _events;

        public StoryletController(ICharacterService characterService, IEventRepository events)
        {
            _characterService = characterService;
            _events = events;
        }

        /// <summary>The events come with the repositories; there is nothing more to set up.</summary>
        public void InitController()
        {
        }

        public void GoToDiscoveryMustEvent(int eventId)
        {
            // If Get yields null, AtEvent becomes null and the ?. makes the log print an empty
            // name instead of throwing.
            _characterService.CurrentCharacter.AtEvent = _events.Get(eventId);
            Debug.Log("Event: " + _characterService.CurrentCharacter.AtEvent?.Name);
        }

        public void CheckForStartingEvent()
        {
            var atEvent = _characterService.CurrentCharacter.AtEvent;
            // With no saved event, there is nothing to restore and AtEvent stays null.
            if (atEvent != null)
                GoToDiscoveryMustEvent(atEvent.Id);
        }
    }
}
