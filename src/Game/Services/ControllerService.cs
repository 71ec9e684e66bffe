/*
 * Runs actions on key presses while the game is unpaused and no panel is open, and starts the
 * tutorial check once it is handed its controllers. Each BindActionToPanel call adds its own
 * subscription to the input stream, so binding one option twice runs both actions.
 */
using System;
using Skyless.Assets.Code.Skyless.Game.Enums;
using Skyless.Assets.Code.Skyless.Game.PlayerInput;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using UniRx;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// Traversal is in front while the game runs with no panel open.
    /// </summary>
    public class ControllerService : IControllerService
    {
        private readonly IPlayerInput _playerInput;
        private readonly IGameState _gameState;
        private readonly IUIDirector _director;
        private ITutorialService _tutorialService;

        public ControllerService(IPlayerInput playerInput, IGameState gameState, IUIDirector director)
        {
            _playerInput = playerInput;
            _gameState = gameState;
            _director = director;
        }

        public void InitControllerService(IStoryletController storyletController, IHoldController holdController, ITutorialService tutorialService)
        {
            _tutorialService = tutorialService;
            // Checks at once whether a tutorial should fire, so the tutorial service must be ready
            // when this is called.
            _tutorialService.CheckIfTutorialShouldFire();
        }

        public void BindActionToPanel(PanelType panel, ControlOption option, Action action)
        {
            // Pause and panels are checked when each key arrives, not when bound, so a binding
            // made while paused fires once play resumes.
            _playerInput.WhenKeyDown
                .Where(x => x.Option == option && !_gameState.GamePaused.Value && _director.PanelsEmpty())
                .Subscribe(_ => action());
        }
    }
}
