/*
 * CloseForMechanicalProblems only sets the shared reactive InJettisonModal flag to false, and
 * everything subscribed to that flag hears of the change.
 */
namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public class JettisonController : IJettisonController
    {
        private readonly IGameState _gameState;

        public JettisonController(IGameState gameState)
        {
            _gameState = gameState;
        }

        public void CloseForMechanicalProblems()
        {
            _gameState.InJettisonModal.Value = false;
        }
    }
}
