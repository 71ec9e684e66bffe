/*
 * Starts the world by having the generator load the current character's current region.
 */
namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public class WorldManager : IWorldManager
    {
        private readonly ICharacterService _characterService;
        private readonly IWorldGenerator _worldGenerator;

        public WorldManager(ICharacterService characterService, IWorldGenerator worldGenerator)
        {
            _characterService = characterService;
            _worldGenerator = worldGenerator;
        }

        public void Initialise(bool enteringTutorial)
        {
            // Both callbacks are empty, so nothing here waits for the region's scenes to load or
            // for the later finish.
            _worldGenerator.LoadRegion(_characterService.CurrentCharacter.GeneratedWorld.GetCurrentRegion(), () => { }, () => { });
        }
    }
}
