/*
 * Startup tests. StartTests registers and loads the Init Game scene, creates the UI root, injects
 * the scene camera and creates a captain. Start then runs InitGame for a second of frames. Each
 * test adjusts the captain or game state before Start and checks the result: the start position,
 * pausing, feedback reports, a remapped port id, first-time creation saves and DLC items.
 * PlaytestTests plays a single scene prefab without Init Game. In the editor this creates a
 * temporary captain, except when Init Game is loaded.
 */
using System.IO;
using System.Linq;
using Priderel.Core.DataInterfaces;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.Procgen;
using Skyless.Assets.Code.Skyless.UI.Presenters;
using Skyless.Assets.Code.Skyless.UI.Presenters.TitleScreen;
using Skyless.Game.Data;
using Steamworks;
using UnityEngine;
using Xunit;

namespace Skyless.Tests
{
    /// <summary>
    /// The Init Game scene played with a captain loaded: its objects injected as the scene's
    /// context does, then its first frame.
    /// </summary>
    public class StartTests : GameTest
    {
        private readonly GameObject _uiRoot;
        private readonly SkylessCharacter _captain;

        public StartTests()
        {
            // The build scene list is filled before Init Game is loaded, so the scene can be found
            // by name.
            Host.BuildScenes.AddRange(new[] { "Title Screen", "Init Game" });
            Host.LoadScene("Init Game");
            _uiRoot = Object.Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIRoot"));
            Container.Inject(UITest.SceneCamera());
            Get<ICharacterService>().CreateCharacter("Ada", false, false, false);
            _captain = Get<ICharacterService>().CurrentCharacter;
        }

        private void Start()
        {
            // The object is created inactive so that Unity runs no Awake or OnEnable on InitGame
            // until injection has filled its fields.
            var init = new GameObject("Init Game");
            init.SetActive(false);
            Container.Inject(init.AddComponent<InitGame>());
            init.SetActive(true);
            Host.Run(1f);
        }

        /// <summary>
        /// This is null while the ship is docked and awaiting placement, as the port test shows.
        /// </summary>
        private Transform Ship => Get<ILocomotiveService>().PlayerTransform;

        [Fact]
        public void ACaptainSavedInSpaceStartsAtTheStartLocationWithTheWorldAroundThem()
        {
            Start();
            Assert.Equal(Vector3.zero, Ship.position);
            Assert.False(Get<IGameState>().IsDocked.Value);
            Assert.NotNull(_uiRoot.transform.Find("HUD/Footer(Clone)"));
            Assert.NotNull(Object.FindObjectsOfType<NodeZone>().FirstOrDefault(z => z.name == "Harbour"));
            // Without an owned DLC, quality 102 stays at 0. Compare the last test.
            Assert.Equal(0, _captain.GetEffectiveQualityLevel(Get<IQualityRepository>().Get(102)));

            Host.PressKey(KeyCode.W);
            Host.Run(1f);
            Assert.True(Ship.position.y > 50f);
            Assert.True(_captain.PercentageThroughFuel > 0f);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void EscapeOpensThePauseMenuAndTheWorldStopsUntilItResumes()
        {
            Start();
            Host.PressKey(KeyCode.W);
            Host.Run(0.5f);
            Host.ReleaseKey(KeyCode.W);
            // The menu lists five buttons in this order.
            Press(KeyCode.Escape, 0.1f);
            Assert.Equal(new[] { "Resume", "Options", "Give Feedback (F8)", "Return To Title Screen", "Quit" },
                Object.FindObjectsOfType<MenuButtonPresenter>().Select(b => b.ButtonText));

            var (position, fuel) = (Ship.position, _captain.PercentageThroughFuel);
            Host.Run(1f);
            // During a second of pause, position and fuel do not change and the time scale is 0.
            // Resume restores the scale to 1 and the ship moves again.
            Assert.Equal((position, fuel, 0f, true), (Ship.position, _captain.PercentageThroughFuel, Time.timeScale, Get<IGameState>().TimeStopped));
            Host.Click(Button("Resume").gameObject);
            Host.Run(0.5f);
            Assert.Equal((1f, false), (Time.timeScale, Get<IGameState>().TimeStopped));
            Assert.True(Ship.position.y > position.y);
        }

        [Fact]
        public void F8SendsFeedbackAndTheFormOpenedFromThePauseMenuGoesBackToIt()
        {
            Start();
            var form = Object.FindObjectOfType<UserReportPresenter>();
            // F8 opens the feedback form directly, without the pause menu.
            Press(KeyCode.F8, 0.1f);
            form.CategoryDropdown.value = 1;
            form.DescriptionInput.text = "The lamp flickers";
            Host.Click(form.SubmitButton.gameObject);
            Host.Run(0.1f);
            // Submitting writes one report file under UserReports that holds the description.
            Assert.Contains("\"F: The lamp flickers\"", File.ReadAllText(Directory.GetFiles(DataPath + "/UserReports").Single()));
            Host.Click(form.SubmissionSuccessButton.gameObject);

            Press(KeyCode.Escape, 0.1f);
            Host.Click(Button("Give Feedback (F8)").gameObject);
            Host.Run(0.1f);
            Assert.True(form.MainPanel.activeSelf);
            // Escape closes a form opened from the menu and returns to the still-paused menu. It
            // writes no second report.
            Press(KeyCode.Escape, 0.1f);
            Assert.False(form.MainPanel.activeSelf);
            Assert.True(Get<IGameState>().GamePaused.Value && Button("Resume") != null);
            Assert.Single(Directory.GetFiles(DataPath + "/UserReports"));
        }

        [Fact]
        public void ACaptainSavedInPortUnderAnOldIdStaysDockedAtTheNewOne()
        {
            // This sets a saved position in the other region at a port under its old id.
            _captain.GeneratedWorld.CurrentRegionId = "25d750b5-bb46-409c-8a94-5676bad0df17";
            _captain.GeneratedWorld.CurrentPortId = "d1c6e57c-ee23-45e6-b94a-e6ecf8d78f6d";
            Start();
            // Startup remaps the port id, keeps the captain docked and awaiting placement, and
            // creates no ship.
            Assert.Equal("fbbe2385-9207-4bbb-870c-358bbd755341", _captain.GeneratedWorld.CurrentPortId);
            Assert.True(Get<IGameState>().IsDocked.Value);
            Assert.True(_captain.PlayerAwaitingPlacement);
            Assert.Null(Ship);
        }

        [Fact]
        public void AFirstTimeCaptainIsSavedAtNewWinchesterAndEntersAtTheEntrance()
        {
            // A first-time captain enters at the entrance set during character creation. The flag
            // is cleared and a save file is written.
            Get<IGameState>().ReturningFromFirstTimeCharacterCreation = true;
            Get<IGameState>().CharacterCreationEntrance = new Vector3(100f, 200f, 0f);
            Start();
            Assert.Equal("New Winchester", _captain.GeneratedWorld.LocationName);
            Assert.Equal(new Vector3(100f, 200f, 0f), Ship.position);
            Assert.False(Get<IGameState>().ReturningFromFirstTimeCharacterCreation);
            Assert.True(File.Exists(Get<ICharacterRepository>().GetSaveFileName(true, _captain.LineageFolderName, true)));
        }

        [Fact]
        public void TheItemsOfAnOwnedDlcAreGiven()
        {
            // The DLC id is marked as owned before Start, so its item quality arrives at level 1.
            SteamApps.Owned.Add(2000001);
            Start();
            Assert.Equal(1, _captain.GetEffectiveQualityLevel(Get<IQualityRepository>().Get(102)));
        }
    }

    public class PlaytestTests : GameTest
    {
        public PlaytestTests()
        {
            Object.Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIRoot"));
            // Only the UI root and camera are set up. Init Game is not loaded unless a test loads
            // it.
            Container.Inject(UITest.SceneCamera());
        }

        private SceneBehaviour PlayScene(string name = "Wreck")
        {
            // The container instantiates the prefab so the scene gets injection, then a tenth of a
            // second of frames runs it.
            var scene = Container.InstantiatePrefabForComponent<SceneBehaviour>(Resources.Load<GameObject>("Prefabs/Scenes/" + name), null);
            Host.Run(0.1f);
            return scene;
        }

        [Fact]
        public void ASceneOpenInTheEditorIsPlayedWithATemporaryCaptain()
        {
            // In the editor, playing a lone scene creates a test captain with 11000 sovereigns.
            // The ship is placed at (0, 1500) and the scene becomes the current, discovered
            // segment with its one actor spawned.
            Host.IsEditor = true;
            var scene = PlayScene();

            var captain = Get<ICharacterService>().CurrentCharacter;
            Assert.Equal("Test character", captain.Name);
            Assert.Equal(11000, captain.GetEffectiveQualityLevel(Get<Priderel.Core.Provider.IWellKnownQualityProvider>().Sovereigns()));
            Assert.Equal(new Vector3(0f, 1500f, 0f), Get<ILocomotiveService>().PlayerTransform.position);
            Assert.Same(scene, captain.GeneratedWorld.GetCurrentSegment().SkylessScene.ScriptInstance);
            Assert.True(captain.GeneratedWorld.GetCurrentSegment().Discovered);
            Assert.Single(scene.NodeZones.Single().Actors);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void ASceneOfAnotherRegionIsPlayedInThatRegion()
        {
            Host.IsEditor = true;
            var scene = PlayScene("EleutheriaRelay");
            var captain = Get<ICharacterService>().CurrentCharacter;
            // A scene of another region switches the captain to that region and places the ship at
            // the scene's StartPosition. No event fires within a second.
            Assert.Equal("25d750b5-bb46-409c-8a94-5676bad0df17", captain.GeneratedWorld.CurrentRegionId);
            Assert.Equal(scene.StartPosition, Get<ILocomotiveService>().PlayerTransform.position);
            Host.Run(1f);
            Assert.Null(captain.AtEvent);

            // The pause menu works in a playtest too, with the same five buttons.
            Press(KeyCode.Escape, 0.1f);
            Assert.True(Get<IGameState>().GamePaused.Value && Get<IGameState>().InPauseMenu.Value);
            Assert.Equal(5, Object.FindObjectsOfType<MenuButtonPresenter>().Count());
            Press(KeyCode.Escape, 0.1f);
            Assert.False(Get<IGameState>().GamePaused.Value || Get<IGameState>().InPauseMenu.Value);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void NoPlaytestOutsideTheEditorOrWhenTheGameWasEnteredThroughItsStart()
        {
            // No captain is created outside the editor, nor in the editor once Init Game has been
            // loaded.
            PlayScene();
            Assert.Null(Get<ICharacterService>().CurrentCharacter);

            Host.IsEditor = true;
            Host.BuildScenes.AddRange(new[] { "Title Screen", "Init Game" });
            Host.LoadScene("Init Game");
            PlayScene();
            Assert.Null(Get<ICharacterService>().CurrentCharacter);
        }
    }
}
