// The engine's part of starting the game, as when the "Init Game" scene is played in the editor:
// the repositories are loaded (the title screen does this before it loads the scene), the scene's
// objects (the interface's root, the camera, the object with InitGame) are created and injected as
// the scene's context does, and frames run. The game's log is written as it goes.
using System;
using System.Linq;
using Skyless.Assets.Code.Priderel.Data;
using Skyless.Assets.Code.Skyless.Game.Container;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation;
using Skyless.Assets.Code.Skyless.Game.Services;
using UnityEngine;
using Zenject;

Host.IsEditor = true;
Host.BuildScenes.AddRange(new[] { "Title Screen", "Init Game" });
Host.LoadScene("Init Game");

var container = new DiContainer();
container.Instantiate<GameInstaller>().InstallBindings();
container.Resolve<IRepositoryManager>().Initialise(() => { });

var uiRoot = UnityEngine.Object.Instantiate(Resources.Load<GameObject>("Prefabs/UI/UIRoot"));
var cameraObject = new GameObject("Main Camera") { tag = "MainCamera" };
cameraObject.SetActive(false);
cameraObject.AddComponent<Camera>();
var camera = cameraObject.AddComponent<PlayerCamera>();
camera.CameraTwo = new GameObject("Camera Two").AddComponent<Camera>();
camera.Skybox = new GameObject("Skybox").transform;
camera.Particles = new GameObject("Particles").transform;
var init = new GameObject("Init Game");
init.SetActive(false);
init.AddComponent<InitGame>();
foreach (var behaviour in new MonoBehaviour[] { uiRoot.GetComponent<MonoBehaviour>(), camera, init.GetComponent<InitGame>() })
    container.Inject(behaviour);
cameraObject.SetActive(true);
init.SetActive(true);

Host.Run(2f);
var captain = container.Resolve<ICharacterService>().CurrentCharacter;
var ship = container.Resolve<ILocomotiveService>().PlayerTransform;
Console.WriteLine($"Captain {captain.Name} in {captain.GeneratedWorld.CurrentRegionId}; ship at {ship.position}");
Console.WriteLine("HUD: " + string.Join(", ", uiRoot.transform.Find("HUD").GetComponentsInChildren<Transform>(true).Where(t => t.parent?.name == "HUD").Select(t => t.name)));

// The player holds W (thrust) for three seconds.
Host.PressKey(KeyCode.W);
Host.Run(3f);
Host.ReleaseKey(KeyCode.W);
Host.Run(1f);
var fuel = container.Resolve<Priderel.Core.Provider.IWellKnownQualityProvider>().Fuel();
Console.WriteLine($"Ship at {ship.position}; fuel {captain.GetEffectiveQualityLevel(fuel)} units and {captain.PercentageThroughFuel:0.00} of the next; heat {captain.Heat}");
Console.WriteLine($"Errors: {Host.Errors.Count}");
foreach (var error in Host.Errors)
    Console.WriteLine(error);
