/*
 * Runs the in-game pause menu. A pause key press, or a click on Resume, goes through PauseCalled.
 * Depending on the game-state flags, PauseCalled either hands the press to the runtime input
 * handler's back action or calls PauseLogic. PauseLogic opens or closes the menu and flips
 * InPauseMenu. Opening snapshots the current gamepad selection and back action, builds the menu
 * with five chained buttons and a gamepad hint panel, and tracks its subscriptions in
 * _disposables. Closing restores the snapshot and destroys the menu. Two buttons leave the game:
 * Return To Title Screen unloads every scene except "UI" and loads the title scene, and Quit saves
 * when docked, fades out and exits the application.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using ModestTree;
using Skyless.Assets.Code.Skyless.Game.Handlers;
using Skyless.Assets.Code.Skyless.Game.PlayerInput;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using Skyless.Assets.Code.Skyless.UI.Presenters.Generic;
using Skyless.Assets.Code.Skyless.UI.Presenters.TitleScreen;
using UniRx;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Steamworks;
using Skyless.Assets.Code.Skyless.Audio.Interfaces;

namespace Skyless.Assets.Code.Skyless.UI.Controllers {
    /// <summary>
    /// Holds the menu's state between calls, so one instance must live for the whole session; the
    /// pause key subscription is made once, in the constructor.
    /// </summary>
    public class PauseMenuController : Controller, IPauseMenuController {
        private IGenericMenu                _menuPresenter;
        private readonly IPresenterFactory<IGamepadNavInfoPresenter> _gamepadNavPresenterFactory;
        private readonly IPresenterFactory<IGenericMenu>      _menuPresenterFactory;
        private readonly IPresenterFactory<IMenuButtonPresenter>      _menuButtonPresenterFactory;
        private readonly IRuntimeInputHandler _runtimeInputHandler;
        private readonly IOptionsMenuController _optionsMenu;
        private readonly IUserReportController _userReportMenu;

        private readonly ICharacterService _characterService;
        private readonly ITutorialService _tutorialService;
        private readonly IAchievementService _achievementService;

        private IPlayerInput _playerInput;
        private readonly IGameState _gameState;

        private readonly IMusicService _musicService;
        private readonly ISFXService _sfxService;

        private readonly IUIDirector _uiDirector;

        private const string TITLE_SCREEN = "Title Screen";

        /// <summary>
        /// Set when the menu opens while GamePaused is already true, so that closing the menu
        /// leaves the game paused for whatever paused it first.
        /// </summary>
        private bool _preventUnpausing;
        /// <summary>
        /// True from GoToOptionsMenu until the options menu calls Show back; while set, PauseLogic
        /// ignores input and PauseCalled runs the back action instead.
        /// </summary>
        private bool _inOptionsMenu;
        /// <summary>
        /// Guards SaveThenQuit so repeated clicks during the fade start only one save and one quit
        /// coroutine.
        /// </summary>
        private bool _quitting;

        private IGamepadNavInfoPresenter _gamepadNavInfo;
        private Button _resumeBtn;
        private Button _optionsBtn;
        private Button _feedbackBtn;
        private Button _returnBtn;
        private Button _quitBtn;

        /// <summary>
        /// Snapshot taken when the menu opens and put back by Resume; it is null when no snapshot
        /// is pending.
        /// </summary>
        private GameObject                                              _previouslySelected;
        private Action _previousBackAction;

        /// <summary>
        /// Gamepad hint subscriptions for the open menu; they are disposed and the list is replaced
        /// each time the menu is built, closed or left for the title screen.
        /// </summary>
        private IList<IDisposable> _disposables = new List<IDisposable>();

        public PauseMenuController(IPresenterFactory<IGenericMenu> menuPresenterFactory,
            IPresenterFactory<IGamepadNavInfoPresenter> gamepadNavPresenterFactory,
            IPresenterFactory<IMenuButtonPresenter> menuButtonPresenterFactory,
            IRuntimeInputHandler runtimeInputHandler,
            IPlayerInput        playerInput,
            IGameState gameState,
            IOptionsMenuController optionsMenu,
            IUserReportController userReportMenu,
            ICharacterService characterService,
            IUIDirector uiDirector,
            IMusicService musicService,
            ISFXService sfxService,
            ITutorialService tutorialService,
            IAchievementService achievementService) {

            _menuPresenterFactory = menuPresenterFactory;
            _gamepadNavPresenterFactory = gamepadNavPresenterFactory;
            _menuButtonPresenterFactory = menuButtonPresenterFactory;
            _runtimeInputHandler = runtimeInputHandler;
            _playerInput        = playerInput;
            _gameState = gameState;
            _optionsMenu = optionsMenu;
            _userReportMenu = userReportMenu;
            
            // Starts with the menu closed, because PauseLogic's toggle assumes InPauseMenu matches
            // whether a menu presenter exists.
            _gameState.InPauseMenu.Value        = false;
            _preventUnpausing                   = false;
            _inOptionsMenu                      = false;
            _quitting                           = false;
            _musicService = musicService;
            _sfxService = sfxService;
            _uiDirector = uiDirector;
            
            _characterService = characterService;
            _tutorialService = tutorialService;
            _achievementService = achievementService;
            
            InitKeybindings();
        }

        private void InitKeybindings() {
            _playerInput.WhenKeyDown.Where(x => x.Option == ControlOption.Pause).Subscribe(y => {
                PauseCalled();
            });
        }

        public void PauseCalled() {
            // some situations you can't pause/unpause
            if (_gameState.ReturningFromFirstTimeCharacterCreation)
                return;
            // For example, if CannotChangeStorylet is true and the player is not in character
            // progression, this block is skipped and the press goes straight to PauseLogic, even
            // with other panels open.
            if (!_gameState.CannotChangeStorylet.Value || _gameState.InCharacterProgression.Value) {
                if (_gameState.LoadingGame)
                    return;
                // if other panels are open, run the back action from the runtime input handler instead
                if ((!Director.PanelsEmpty() && !_gameState.InPauseMenu.Value) || _gameState.InChart || _gameState.InCharacterProgression.Value || _inOptionsMenu) {
                    _runtimeInputHandler.CallBack();
                    return;
                }
            }
            
            PauseLogic();
        }
        
        public void PauseLogic() {
            // extra safety for chaining. Other updates could be keeping the state message history open
            if (_inOptionsMenu ||
                _gameState.InDeathScreen ||
                _gameState.InModal ||
                _gameState.TitleScreen || 
                _gameState.InJettisonModal.Value ||
                _gameState.Fading ||
                _gameState.ReturningToTitleScreen.Value) 
                return;

            // if the PauseMenu is currently closed
            if (!_gameState.InPauseMenu.Value) {
                // if the game isn't paused yet, trigger the pause
                if (!_gameState.GamePaused.Value) {
                    // Forces a notification so listeners react even if the stored value already
                    // matched.
                    _gameState.GamePaused.SetValueAndForceNotify(true);
                }
                // otherwise, set the _preventUnpausing flag to true
                else {
                    _preventUnpausing = true;
                }
                // store the first selected gameObject so that you can restore the gamepad navigation state afterwards
                _previouslySelected = EventSystem.current.currentSelectedGameObject;
                    
                // store the current back action
                _previousBackAction = _runtimeInputHandler.ReturnBackAction();
                    
                // then start the pauseMenu
                InitPauseMenuScreen();
            }
            // if the PauseMenu is currently open
            else {
                // if the _preventUnpausing flag is true, close the menu without unpausing and then reset the flag
                if (_preventUnpausing) {
                    // Only hides the menu; GamePaused stays true because something else paused the
                    // game before the menu opened.
                    Resume();
                    _preventUnpausing = false;
                }
                // otherwise, unpause the game
                else {
                    _gameState.GamePaused.SetValueAndForceNotify(false);
                    Resume();
                }

                // Runs only on closing, so tutorials can fire once the menu is gone.
                _tutorialService.CheckIfTutorialShouldFire();
            }
          
            // toggle
            _gameState.InPauseMenu.Value = !_gameState.InPauseMenu.Value;


        }
      
        /// <summary>
        /// Build order matters. Each button maps its vertical navigation to the field set by the
        /// previous one. CreateQuitButton clears _disposables, so CreateGamepadNavInfo must come
        /// last or its subscriptions would be disposed at once.
        /// </summary>
        public void InitPauseMenuScreen() {
            _menuPresenter = _menuPresenterFactory.Create(Director.TitleScreen, string.Empty);
                    
            _menuPresenter.Init("Main Menu", true);
            
            CreateResumeButton();
            CreateOptionsButton();
            CreateGiveFeedbackButton();
            CreateReturnToTitleScreenButton();
            CreateQuitButton();
            CreateGamepadNavInfo();
        }

        private void CreateGamepadNavInfo() {
            _gamepadNavInfo = _gamepadNavPresenterFactory.Create(_menuPresenter.ButtonContainer,
                string.Empty);
            
            _gamepadNavInfo.Init(true,
                false,
                false,
                true, 
                false,
                true,
                false,
                false);
            
            // Sets the starting visibility here, because SetGamepadNavActivity does nothing while
            // InPauseMenu is still false.
            _gamepadNavInfo.Trans.gameObject.SetActive(_gameState.GamepadActive.Value);
            
            // Together the two filtered subscriptions fire on every change of GamepadActive,
            // whether true or false. Both call the same method, which reads the current value.
            _disposables.Add(_gameState.GamepadActive.Where(x => x).Subscribe(y => {
                SetGamepadNavActivity();
            }));
            
            _disposables.Add(_gameState.GamepadActive.Where(x => !x ).Subscribe(y => {
                SetGamepadNavActivity();
            }));
        }

        /// <summary>
        /// The InPauseMenu check keeps a late notification from changing the hint when the menu is
        /// not marked open.
        /// </summary>
        private void SetGamepadNavActivity() {
            if (_gameState.InPauseMenu.Value) {
                _gamepadNavInfo.Trans.gameObject.SetActive(_gameState.GamepadActive.Value);
            }
        }
        
        private void CreateResumeButton() {
            var button = _menuButtonPresenterFactory.Create(_menuPresenter.ButtonContainer,
                string.Empty);
            
            button.WhenClickButton.Subscribe(x => {
                PauseCalled();
            });
            
            button.ButtonText = "Resume";
            
            // Resume gets the first gamepad focus. Back is set to PauseCalled, so the back input
            // closes the menu through the same path as the pause key.
            _runtimeInputHandler.SetFirstSelected(button.Trans.gameObject);
            _runtimeInputHandler.SetBackAction(PauseCalled);

            var navigation = button.Button.navigation;
            // Switches to explicit navigation so that only the links set by MapVerticalNavigation
            // are used. The result is a chain: Resume, Options, Feedback, Return, Quit.
            navigation.mode = Navigation.Mode.Explicit;
            button.Button.navigation = navigation;
            
            _resumeBtn = button.Button;
        }

        private void CreateOptionsButton() {
            var button = _menuButtonPresenterFactory.Create(_menuPresenter.ButtonContainer,
                string.Empty);
            
            button.WhenClickButton.Subscribe(x => {
                GoToOptionsMenu();
            });
            
            button.ButtonText = "Options";
            
            _optionsBtn = button.Button;
            
            // Needs _resumeBtn, which CreateResumeButton sets, so this must run after it.
            _runtimeInputHandler.MapVerticalNavigation(_resumeBtn, _optionsBtn);
        }

        private void GoToOptionsMenu() {
            _inOptionsMenu = true;
            // Only deactivates the presenter. The callback passed to the options menu reactivates
            // the same one through Show.
            Hide();
            
            _optionsMenu.Show(() => {
                Show();
            });
        }
        
        private void CreateGiveFeedbackButton() {
                        var button = _menuButtonPresenterFactory.Create(_menuPresenter.ButtonContainer,
                string.Empty);
            
            button.WhenClickButton.Subscribe(x => {
                _userReportMenu.TryOpenNewReport(this);
            });
            
            button.ButtonText = "Give Feedback (F8)";
            
            _feedbackBtn = button.Button;
            
            _runtimeInputHandler.MapVerticalNavigation(_optionsBtn, _feedbackBtn);
        }

        private void CreateReturnToTitleScreenButton() {
            var button = _menuButtonPresenterFactory.Create(_menuPresenter.ButtonContainer,
                string.Empty);
            
            button.WhenClickButton.Subscribe(x => {
                // "Yes" runs TitleScreen; "Perhaps not" only dismisses the dialog.
                Alerter.WithTwoButtons("Returning to Title Screen",
                    "Leaving the game now will discard any progress you've made since last visiting Dock. Are you sure you want to quit?",
                    "Yes",
                    TitleScreen,
                    "Perhaps not",
                    true);
            });
            
            button.ButtonText = "Return To Title Screen";
            _returnBtn = button.Button;
            _runtimeInputHandler.MapVerticalNavigation(_feedbackBtn, _returnBtn);
        }

        private void CreateQuitButton() {
            // Clears subscriptions left from an earlier menu before CreateGamepadNavInfo adds new
            // ones.
            _disposables.ForEach(x => x.Dispose());
            _disposables = new List<IDisposable>();
            
            var button = _menuButtonPresenterFactory.Create(_menuPresenter.ButtonContainer,
                string.Empty);
            
            button.WhenClickButton.Subscribe(x => {
                SaveThenQuit();
            });
            
            button.ButtonText = "Quit";
            
            _quitBtn = button.Button;
            _runtimeInputHandler.MapVerticalNavigation(_returnBtn, _quitBtn);
        }

        private void SaveThenQuit() {
            if (_quitting)
                return;
            
            // Saves only when the ship is docked and the character is not at an event; otherwise
            // the game quits without saving.
            if (_gameState.IsDocked.Value && _characterService.CurrentCharacter.AtEvent == null) {
                _characterService.Save(false);
            }
            
            _quitting = true;
            // Observable.FromCoroutine runs the Quit enumerator as a coroutine, so the fade can
            // play across frames before exit.
            Observable.FromCoroutine(() => Quit()).Subscribe();
        }
        
        /// <summary>
        /// Counts unscaled time, so the wait still advances if time is scaled down while paused. It
        /// stops after 1.1 seconds of a 1.2-second fade; for example, at 60 fps that is about 66
        /// frames.
        /// </summary>
        private IEnumerator Quit() {
            bool waiting = true;
            float counter = 0f;

            _uiDirector.FadeToBlack(1.2f);

            while (waiting) {
                counter      += Time.unscaledDeltaTime;
                if (counter >= 1.1f) {
                    waiting = false;
                }
                yield return null;
            } 
            
            // Cleared before Application.Quit, so the guard would allow a new quit if the
            // application kept running.
            _quitting = false;

            if (_gameState.SteamActive) {
                // Pushes Steam stats and achievements to the Steam backend before the process
                // ends.
                SteamUserStats.StoreStats();
            }
            else if (_achievementService.GogIsSignedIn()) {
            }

            Application.Quit();
        }

        /// <summary>
        /// Closes the menu without changing GamePaused; callers decide whether to unpause. Clearing
        /// the snapshots keeps a later close from restoring stale selection or back actions.
        /// </summary>
        private void Resume() {
            if (_previouslySelected != null) {
                _runtimeInputHandler.SetFirstSelected(_previouslySelected);
            }

            if (_previousBackAction != null) {
                _runtimeInputHandler.SetBackAction(_previousBackAction);
            }
            
            _previouslySelected = null;
            _previousBackAction = null;

            _disposables.ForEach(x => x.Dispose());
            _disposables = new List<IDisposable>();
            
            _menuPresenter.Destroy();
        }

        public void TitleScreen () {
            // Audio fades over one second while the scenes swap.
            _sfxService.StopAtmosphere(1f);
            _musicService.StopMusic(1f);

            Director.ClearPassedPanel(PanelOrder.MainPanel);
            Director.ClearPassedPanel(PanelOrder.SidePanel);

            _disposables.ForEach(x => x.Dispose());
            _disposables = new List<IDisposable>();
            
            // Disposes the presenter here; Resume then also calls Destroy on it.
            _menuPresenter.Dispose();
            
            // Once this is set, PauseLogic ignores further presses during the transition.
            _gameState.ReturningToTitleScreen.SetValueAndForceNotify(true);

            Resume();
            // Marks the pause menu closed, matching what PauseLogic's toggle would do.
            _gameState.InPauseMenu.Value = !_gameState.InPauseMenu.Value;

            //unload all scenes except UI
            int             sceneCount       = SceneManager.sceneCount;
            // Scenes are collected first and unloaded afterwards, because unloading inside the
            // index loop would shift the indices GetSceneAt uses.
            List<Scene>     cachedScenes     = new List<Scene>();
            for (int         i                = 0; i < sceneCount; i++) {
                Scene scene = SceneManager.GetSceneAt(i);

                if (scene.name != "UI") {
                    cachedScenes.Add(scene);
                }
            }

            foreach (Scene cachedScene in cachedScenes) {
                SceneManager.UnloadSceneAsync(cachedScene);
            }

            // Loaded additively so the kept "UI" scene and this controller stay alive.
            SceneManager.LoadSceneAsync(TITLE_SCREEN, LoadSceneMode.Additive);
        }

        private void Hide() {
            _menuPresenter.Trans.gameObject.SetActive(false);
        }

        /// <summary>
        /// Called back by the options menu. It focuses Resume again and makes back close the pause
        /// menu.
        /// </summary>
        private void Show() {
            _inOptionsMenu = false;
            _menuPresenter.Trans.gameObject.SetActive(true);
            if (_resumeBtn != null) {
                _runtimeInputHandler.SetFirstSelected(_resumeBtn.gameObject);
            }
            _runtimeInputHandler.SetBackAction(PauseCalled);
        }

        /// <summary>
        /// Does nothing if no menu has ever been built, so the report screen can call these methods
        /// even if the pause menu was never opened.
        /// </summary>
        public void HideBeforeFeedback() {
            if (_menuPresenter != null) {
                _menuPresenter.Trans.gameObject.SetActive(false);
            }
        }

        public void ShowAfterFeedback() {
            if (_menuPresenter != null) {
                _menuPresenter.Trans.gameObject.SetActive(true);
            }
        }
    }
}
