/*
 * Flight tests on a ShipTest base. The base constructor sets up the scene camera, captain,
 * messages, tutorials and HUD, and loads the captain's current region. Each subclass then calls
 * Launch to create the ship at a start point chosen for what it tests. Hold and Run advance the
 * game in fixed 0.02-second steps, so key holds and timings are deterministic. Tests cover thrust
 * and fuel, full steam, cruise, weapons and heat, lights and horn, equipment requirements, the
 * region edge, combat, docking, gate warps, camera following, parallax scaling and agent audio.
 */
using System.Linq;
using Priderel.Core.DataInterfaces;
using Priderel.Core.Provider;
using Skyless.Assets.Code.Skyless.Art.Managers;
using Skyless.Assets.Code.Skyless.Game.BehaviourScripts;
using Skyless.Assets.Code.Skyless.Game.Data;
using Skyless.Assets.Code.Skyless.Game.Enums;
using Skyless.Assets.Code.Skyless.Game.Messages;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.Game.Weapons;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using Skyless.Game.Data;
using UnityEngine;
using Xunit;

namespace Skyless.Tests
{
    /// <summary>
    /// The captain's region loaded and the ship made by the locomotive service, with the scene's
    /// camera, as the game starts them.
    /// </summary>
    public abstract class ShipTest : UITest
    {
        protected readonly PlayerCamera Camera;
        /// <summary>
        /// This is not readonly because Launch sets it after construction. It stays null in
        /// subclasses that never launch, such as AgentTests.
        /// </summary>
        protected PlayerController Ship;
        protected readonly SkylessCharacter Captain;
        protected readonly IWellKnownQualityProvider Qualities;

        protected ShipTest()
        {
            Camera = SceneCamera();
            Captain = Get<ICharacterService>().CurrentCharacter;
            Qualities = Get<IWellKnownQualityProvider>();
            Get<IOnScreenMessageService>().Init();
            Get<ITutorialService>().Init();
            Get<IHUDController>().DisplayHUD();
            // The region loads with no-op completion callbacks.
            Get<IWorldGenerator>().LoadRegion(Captain.GeneratedWorld.GetCurrentRegion(), () => { }, () => { });
        }

        protected void Launch(float x, float y)
        {
            Get<ILocomotiveService>().CreateLocomotive(new Vector3(x, y, 0f), 0f);
            Ship = Get<ILocomotiveService>().PlayerActor;
            // One step gives the new ship its first frame before a test acts on it.
            Host.Step();
        }

        protected static void Hold(KeyCode key, float seconds)
        {
            Host.PressKey(key);
            Run(seconds);
            Host.ReleaseKey(key);
            // The extra step lets the key release be processed before assertions run.
            Host.Step();
        }

        protected static void Run(float seconds)
        {
            // t accumulates in float, so the step count may differ by one from seconds / 0.02.
            // Timings in the tests leave margin for this.
            for (var t = 0f; t < seconds; t += 0.02f)
                Host.Step(0.02f);
        }

        protected int Level(Priderel.Core.Quality quality) => Captain.GetEffectiveQualityLevel(quality);
    }

    public class FlyingTests : ShipTest
    {
        public FlyingTests() => Launch(0f, 0f);

        [Fact]
        public void TheShipThrustsTurnsAndSlidesBurningFuelAndHeatingUp()
        {
            // One second of W moves the ship more than 50 units and burns fuel.
            Hold(KeyCode.W, 1f);
            Assert.True(Ship.transform.position.y > 50f);
            Assert.True(Captain.PercentageThroughFuel > 0f);

            var heading = Ship.transform.eulerAngles.z;
            Hold(KeyCode.D, 0.5f);
            Assert.NotEqual(heading, Ship.transform.eulerAngles.z);

            Hold(KeyCode.E, 1f);
            Assert.True(Captain.Heat > 0);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void AnEmptyBunkerStopsTheShip()
        {
            // With fuel at level 0 and nothing left in the bunker, thrust has no effect and the
            // ship stays at y = 0.
            Captain.AcquireQualityAtExplicitLevel(Qualities.Fuel(), 0);
            Captain.PercentageThroughFuel = 0f;
            Hold(KeyCode.W, 0.5f);
            Assert.Equal(0f, Ship.transform.position.y, 3);
        }

        [Fact]
        public void HoldingCruiseEngagesFullSteamWhichTheCameraZoomsOutForAndAHullHitEnds()
        {
            // Holding Space for 2.5 seconds engages full steam. The camera has zoomed out past
            // size 10.5 a second later.
            Hold(KeyCode.Space, 2.5f);
            Assert.True(Get<IGameState>().IsFullSteamModeEngaged);
            Assert.Equal(1, Level(Qualities.FullSteamModeEngaged()));
            Run(1f);
            Assert.True(Camera.GetComponent<Camera>().orthographicSize > 10.5f);

            // Losing 5 hull drops out of full steam and sets heat to 100.
            Captain.AcquireQuality(Qualities.Hull(), -5);
            Assert.False(Get<IGameState>().IsFullSteamModeEngaged);
            Assert.Equal(100, Captain.Heat);

            Captain.Heat = 0;
            Captain.OverheatState = OverheatState.Normal;
            // Even with heat and overheat state reset, a second 2.5-second hold does not engage
            // full steam again.
            Hold(KeyCode.Space, 2.5f);
            Assert.False(Get<IGameState>().IsFullSteamModeEngaged);
        }

        [Fact]
        public void ATapOfCruiseKeepsTheSpeedUntilTheNextTap()
        {
            // A tap toggles cruise. After the second tap the ship covers less than 150 units in 3
            // seconds, so the held speed is gone.
            Press(KeyCode.Space);
            Run(1f);
            var y = Ship.transform.position.y;
            Assert.True(y > 50f);
            Press(KeyCode.Space);
            Run(3f);
            Assert.True(Ship.transform.position.y - y < 150f);
        }

        [Fact]
        public void AWeaponFiresHeatsAndCoolsDownAndOverheatedItCostsHullInstead()
        {
            var gun = Get<IQualityRepository>().Get(103);
            Captain.AcquireQualityAtExplicitLevel(gun, 1);
            Assert.True(Get<IEquipmentService>().TryEquip(gun, true).IsSuccess);
            Assert.NotNull(Ship.PrimaryWeapon);

            // Two presses in the same moment fire only once because of the cooldown. Each shot
            // adds 5 heat.
            Press(KeyCode.Mouse0);
            Press(KeyCode.Mouse0);
            Assert.Single(Object.FindObjectsOfType<Projectile>());
            Assert.Equal(5, Captain.Heat);

            // After 0.5 seconds the weapon is ready again, and a second shell appears.
            Run(0.5f);
            Press(KeyCode.Mouse0);
            Assert.Equal(2, Object.FindObjectsOfType<Projectile>().Length);

            Run(0.5f);
            // When overheated, firing takes 5 hull and adds no projectile.
            Captain.OverheatState = OverheatState.Overheat;
            var hull = Level(Qualities.Hull());
            Host.PressKey(KeyCode.Mouse0);
            Host.Step();
            Assert.Equal(hull - 5, Level(Qualities.Hull()));
            Assert.Equal(2, Object.FindObjectsOfType<Projectile>().Length);
        }

        [Fact]
        public void LightsHornAndAmbientMessages()
        {
            // The search includes inactive children, so Headlights is found whether or not it is
            // on.
            var headlights = Ship.GetComponentsInChildren<Transform>(true).First(t => t.name == "Headlights").gameObject;
            // The lights start on, and L turns them off along with the Headlights object.
            Press(KeyCode.L);
            Assert.False(Ship.LightsOn);
            Assert.False(headlights.activeSelf);

            // The horn plays only while H is held down, so it is checked before the release.
            Host.PressKey(KeyCode.H);
            Host.Step();
            Assert.True(Ship.GetComponentsInChildren<AudioSource>().First(s => s.name == "Horn").isPlaying);
            Host.ReleaseKey(KeyCode.H);

            // Dropping fuel to level 2 shows the bunker message as a transient message.
            Captain.AcquireQualityAtExplicitLevel(Qualities.Fuel(), 2);
            var message = Object.FindObjectOfType<TransientMessage>();
            Assert.True(message.gameObject.activeSelf);
            Assert.Equal("The stokers scrape at the bottom of the bunker.", message.Text.text);
        }

        [Fact]
        public void EquipmentTheCaptainNoLongerMeetsIsAMechanicalProblem()
        {
            var iron = Get<IQualityRepository>().Get(1);
            Captain.AcquireQualityAtExplicitLevel(iron, 5);
            var cannon = Get<IQualityRepository>().Get(104);
            Captain.AcquireQualityAtExplicitLevel(cannon, 1);
            Assert.True(Get<IEquipmentService>().TryEquip(cannon, true).IsSuccess);

            // Lowering the first quality from 5 to 2 after the equip succeeded raises
            // MechanicalProblems to 1.
            Captain.AcquireQualityAtExplicitLevel(iron, 2);
            Assert.Equal(1, Level(Qualities.MechanicalProblems()));
        }

        [Fact]
        public void PastTheRegionsEdgeAWarningShowsThenTheEventFires()
        {
            // At y = 4015 only a turn-back warning shows. At y = 4030 the region-edge event is set
            // on the captain.
            Ship.transform.position = new Vector3(0f, 4015f, 0f);
            Host.Step();
            Assert.Contains("Turn back", Object.FindObjectOfType<TransientMessage>().Text.text);
            Assert.Null(Captain.AtEvent);

            Ship.transform.position = new Vector3(0f, 4030f, 0f);
            Host.Step();
            Assert.Equal(290109, Captain.AtEvent.Id);
        }

        [Fact]
        public void AShipFightingTheCaptainNearbyMeansCombat()
        {
            Ship.transform.position = new Vector3(0f, 1800f, 0f);
            var zone = Object.FindObjectsOfType<Skyless.Assets.Code.Skyless.Procgen.NodeZone>().First(z => z.name == "Graveyard");
            // This spawns the zone's single agent near the ship. InCombat stays 0 until the agent
            // takes the ship as its opponent.
            zone.InitiateSpawning();
            var agent = (AgentController)zone.Actors.Single();
            Run(1.1f);
            Assert.Equal(0, Level(Qualities.InCombat()));

            agent.CurrentOpponent = Ship.gameObject;
            Run(1.1f);
            Assert.Equal(1, Level(Qualities.InCombat()));
            // Combat also zooms the camera out past size 10.5.
            Assert.True(Camera.GetComponent<Camera>().orthographicSize > 10.5f);
        }
    }

    public class DockingTests : ShipTest
    {
        public DockingTests() => Launch(0f, 300f);

        [Fact]
        public void TheShipDocksAtAPortAndThrustsOutWhenItLeaves()
        {
            // Launched at y = 300 beside a port, F starts docking, and 1.1 seconds later the ship
            // is docked and the port id is set.
            Press(KeyCode.F);
            Assert.Equal(DockingState.Docking, Ship.CurrentDockingState());
            Run(1.1f);
            Assert.Equal(DockingState.Docked, Ship.CurrentDockingState());
            Assert.True(Get<IGameState>().IsDocked.Value);
            Assert.Equal("8576ef12-9e4d-4f30-8116-db5eb80f9543", Captain.GeneratedWorld.CurrentPortId);

            // Undocking clears IsDocked at once, then carries the ship out past y = 350 with
            // forward thrust left at 200.
            Object.FindObjectOfType<PortBehaviour>().Undock();
            Assert.False(Get<IGameState>().IsDocked.Value);
            Assert.Equal(DockingState.Undocking, Ship.CurrentDockingState());
            Run(1.6f);
            Assert.Equal(DockingState.Undocked, Ship.CurrentDockingState());
            Assert.True(Ship.transform.position.y > 350f);
            Assert.Equal(200f, Ship.ForwardThrust);
        }
    }

    public class WarpTests : ShipTest
    {
        public WarpTests() => Launch(0f, -600f);

        /// <summary>
        /// This searches again on each read, and Single requires exactly one gate in the loaded
        /// region.
        /// </summary>
        private GateAnimationManager Gate => Object.FindObjectsOfType<GateAnimationManager>().Single();

        [Fact]
        public void AGateWarpCarriesTheShipToTheOtherRegionsLandingSpot()
        {
            // Launched at y = -600 by the gate, F starts the gate's Warp animation.
            Press(KeyCode.F);
            Assert.True(Gate.Animator.GetBool("Warp"));
            // The animation event is called here directly, then a second of frames carries the
            // ship across.
            Gate.OnWarpLoad();
            Run(1f);

            Assert.Equal("25d750b5-bb46-409c-8a94-5676bad0df17", Captain.GeneratedWorld.CurrentRegionId);
            // The ship lands at (9000, -600) in the other region, the warp flag is cleared and the
            // gate plays its entry state.
            Assert.Equal(new Vector2(9000f, -600f), (Vector2)Ship.transform.position);
            Assert.False(Get<IGameState>().InWarpAnimation);
            Assert.True(Gate.Animator.GetCurrentAnimatorStateInfo(0).IsName("Gate_entry"));
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void TheGateSoundsTheLeavingStopsTheMusicAndPausesWithTheGame()
        {
            var gate = Gate;
            Press(KeyCode.F);
            gate.PlayGateSFX();
            var leave = gate.LeaveSound.GetComponent<AudioSource>();
            Assert.True(leave.isPlaying);

            // The leaving sound pauses with GamePaused and resumes when it is cleared.
            Get<IGameState>().GamePaused.Value = true;
            Assert.False(leave.isPlaying);
            Get<IGameState>().GamePaused.Value = false;
            Assert.True(leave.isPlaying);

            gate.OnWarpLoad();
            Run(1f);
            Assert.True(Gate.ArriveSound.GetComponent<AudioSource>().isPlaying);
        }
    }

    public class CameraAndParallaxTests : ShipTest
    {
        public CameraAndParallaxTests()
        {
            // Parallax is enabled before Launch so the layers start active.
            Get<IPreferencesService>().ParallaxEnabled = true;
            Launch(0f, 0f);
        }

        [Fact]
        public void TheCameraFollowsTheShipInsideTheRegionAndShakes()
        {
            Run(3f);
            Assert.Equal(Vector2.zero, (Vector2)Camera.transform.position);

            Ship.transform.position = new Vector3(0f, 5000f, 0f);
            Run(5f);
            // With the ship at y = 5000, the camera stops at y = 4005 and does not follow further.
            Assert.Equal(4005f, Camera.transform.position.y, 0);

            Camera.ShakeCamera(15f, 1f);
            Host.Step(0.02f);
            Host.Step(0.02f);
            // Two 0.02-second steps after a shake are enough to move the camera off 4005.
            Assert.NotEqual(4005f, Camera.transform.position.y, 0);
        }

        [Fact]
        public void AParallaxLayerMovesByItsDepthAndKeepsItsChildrensSize()
        {
            var layer = Object.FindObjectOfType<ParallaxLayer>();
            // The layer is scaled to 0.8 while its child keeps a world scale of 1, so the child's
            // local scale makes up for the layer.
            Assert.Equal(0.8f, layer.transform.localScale.x, 3);
            Assert.Equal(1f, layer.transform.GetChild(0).lossyScale.x, 3);
            ParallaxLayer.SetActive(false);
            // Turning parallax off puts both the layer and the child back at scale 1.
            Assert.Equal(1f, layer.transform.localScale.x);
            Assert.Equal(1f, layer.transform.GetChild(0).localScale.x, 3);
            ParallaxLayer.SetActive(true);
            // Turning it on twice must not compensate the child twice, so its world scale is still
            // 1.
            ParallaxLayer.SetActive(true);
            Assert.Equal(1f, layer.transform.GetChild(0).lossyScale.x, 3);

            Ship.transform.position = new Vector3(100f, 50f, 0f);
            Host.Step();
            // The layer follows the ship at a fifth of its position: (100, 50) × 0.2 = (20, 10).
            Assert.Equal(new Vector2(20f, 10f), (Vector2)layer.transform.position);
        }
    }

    /// <summary>
    /// No Launch is called, so Ship stays null here.
    /// </summary>
    public class AgentTests : ShipTest
    {
        [Fact]
        public void AnAgentSnapsItsJawsUnlessItIsDying()
        {
            var zone = Object.FindObjectsOfType<Skyless.Assets.Code.Skyless.Procgen.NodeZone>().First(z => z.name == "Graveyard");
            zone.InitiateSpawning();
            var agent = (AgentController)zone.Actors.Single();
            var jaws = agent.GetComponent<JawsnapAudioManager>();
            var source = jaws.JawsnapRandomClip.GetComponent<AudioSource>();

            // While Dying is set, PlayJawsnap plays nothing. Once it is cleared, the sound plays.
            agent.Dying = true;
            jaws.PlayJawsnap();
            Assert.False(source.isPlaying);
            agent.Dying = false;
            jaws.PlayJawsnap();
            Assert.True(source.isPlaying);
        }
    }
}
