using System;
using Skyless.Assets.Code.Skyless.Game.Services;

namespace Skyless.Assets.Code.Priderel.Data
{
    public class RepositoryManager : IRepositoryManager
    {
        private readonly QualityRepository _qualityRepository;
        private readonly WorldDataRepository _worldDataRepository;

        public RepositoryManager(QualityRepository qualityRepository, WorldDataRepository worldDataRepository)
        {
            _qualityRepository = qualityRepository;
            _worldDataRepository = worldDataRepository;
        }

        public void Initialise(Action onLoaded)
        {
            _qualityRepository.Load();
            _worldDataRepository.Load();
            onLoaded();
        }
    }
}
