/*
 * Loads the quality, world data and event repositories in that order within one call, then invokes
 * the callback synchronously.
 */
using System;
using Skyless.Assets.Code.Skyless.Game.Services;

namespace Skyless.Assets.Code.Priderel.Data
{
    public class RepositoryManager : IRepositoryManager
    {
        private readonly QualityRepository _qualityRepository;
        private readonly WorldDataRepository _worldDataRepository;
        private readonly EventRepository _eventRepository;

        public RepositoryManager(QualityRepository qualityRepository, WorldDataRepository worldDataRepository, EventRepository eventRepository)
        {
            _qualityRepository = qualityRepository;
            _worldDataRepository = worldDataRepository;
            _eventRepository = eventRepository;
        }

        public void Initialise(Action onLoaded)
        {
            _qualityRepository.Load();
            _worldDataRepository.Load();
            _eventRepository.Load();
            // Reached only if no Load throws, so the callback never runs after a failed load.
            onLoaded();
        }
    }
}
