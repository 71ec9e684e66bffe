/*
 * Tests that PlayerAnimationManager forwards values to two Animators and a parallax component: the
 * ship's own animator and a separate full-steam one. The constructor builds a fresh ship object
 * for every test. Values set through the manager's methods are asserted only after Host.Step, as
 * they are applied in the frame update. Heat damage triggers fire only when the state changes, and
 * the warp action waits for OnWarpLoad.
 */
using Skyless.Assets.Code.Skyless.Art.Animations.Agent_Scripts;
using Skyless.Assets.Code.Skyless.Art.Managers;
using UnityEngine;
using Xunit;

namespace Skyless.Tests
{
    public class PlayerAnimationManagerTests : EngineTest
    {
        private readonly PlayerAnimationManager _manager;
        private readonly Animator _ship;
        private readonly Animator _fullSteam;

        public PlayerAnimationManagerTests()
        {
            var go = new GameObject("Ship");
            _manager = go.AddComponent<PlayerAnimationManager>();
            // The ship's animator sits on the same object as the manager, while the full-steam
            // animator lives on an object of its own.
            _manager.Animator = _ship = go.AddComponent<Animator>();
            _manager.FullSteamAnimator = _fullSteam = new GameObject("Full steam").AddComponent<Animator>();
        }

        [Fact]
        public void ParametersReachTheAnimatorsOnTheNextFrame()
        {
            var layer = new GameObject("Hull layer").transform;
            // This is one parallax layer whose offset can be checked after the frame.
            _manager.Parallax = Scripted<ShipParallax>("Parallax", p => p.Layers = new[] { layer });

            // The first three values become Turn, Accelerate and Thrust on the ship. The fourth
            // becomes FullSteamEngagement on the full-steam animator.
            _manager.SetProperties(0.5f, 0.75f, 1f, 0.3f);
            _manager.SetFullSteamChargingState(true, false);
            // Nothing reaches the animator before a frame runs.
            Assert.Equal(0f, _ship.GetFloat("Turn"));
            Host.Step();

            Assert.Equal((0.5f, 0.75f, 1f), (_ship.GetFloat("Turn"), _ship.GetFloat("Accelerate"), _ship.GetFloat("Thrust")));
            Assert.Equal(0.3f, _fullSteam.GetFloat("FullSteamEngagement"));
            Assert.True(_fullSteam.GetBool("FullSteamEngageCharging"));
            // The layer moves sideways by the turn value times Spacing, for example 0.5 × Spacing.
            Assert.Equal(0.5f * _manager.Parallax.Spacing, layer.localPosition.x, 5);

            // Engaging full steam clears the charging flag. A docking value of 1 forces Turn to 0
            // and Accelerate to 1.
            _manager.OnFullSteamEngaged();
            _manager.SetDockingAnim(1f);
            Host.Step();
            Assert.True(_fullSteam.GetBool("OnFullSteamEngaged"));
            Assert.False(_fullSteam.GetBool("FullSteamEngageCharging"));
            Assert.Equal((0f, 1f), (_ship.GetFloat("Turn"), _ship.GetFloat("Accelerate")));
        }

        [Fact]
        public void WithoutParallaxAWarningIsLoggedEachFrame()
        {
            // With no Parallax assigned, the frame logs a warning rather than raising an error.
            Host.Step();
            Assert.Contains("WARNING: Ship Parallax not working!", Host.Logged);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void HeatDamageTriggersFireOnlyOnAChange()
        {
            _manager.SetHeatDamageAnim(true);
            // The trigger is reset so that any second firing would show up. Setting the same value
            // again leaves it unset.
            _ship.ResetTrigger("HeatDamageOn");
            _manager.SetHeatDamageAnim(true);
            Assert.False(_ship.GetBool("HeatDamageOn"));

            // A change to false fires the opposite trigger.
            _manager.SetHeatDamageAnim(false);
            Assert.True(_ship.GetBool("HeatDamageOff"));
        }

        [Fact]
        public void WarpRunsItsActionWhenTheAnimationLoads()
        {
            var warped = false;
            // Calling OnWarpLoad with no warp queued does nothing and must not throw.
            _manager.OnWarpLoad();
            // PlayWarp sets the Warp parameter and holds the action until the next OnWarpLoad.
            _manager.PlayWarp(() => warped = true);
            Assert.True(_ship.GetBool("Warp"));
            Assert.False(warped);

            _manager.OnWarpLoad();
            Assert.True(warped);
        }
    }
}
