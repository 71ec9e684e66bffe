/*
 * Drives a hosted game loop with simulated mouse input and checks the results through scene state
 * and logged output. The first test clicks to send a scripted ship to a point, then sets a dock
 * target and checks that it docks and later undocks. The second uses reflection to fill
 * EnableByQuality's non-public nested group types, then checks that the captain's quality level
 * switches scene objects on and off and overrides chart icons. Group builds each nested group
 * instance, and Switch packs those instances into a typed array before injecting the component.
 */
using System.Reflection;
using Skyless.Assets.Code.Skyless.Game.Data;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.UI.Controllers;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using UnityEngine;
using Xunit;
using Zenject;

namespace Skyless.Tests
{
    public class WorldObjectTests : GameTest
    {
        [Fact]
        public void TheTestShipFollowsClicksAndDocks()
        {
            var camera = new GameObject("Main Camera") { tag = "MainCamera" }.AddComponent<Camera>();
            camera.orthographicSize = 100f;
            var ship = Scripted<DummyPlayerMovement>("Test ship", s => Container.Inject(s));

            Host.MoveMouse(new Vector3(1920, 540));
            Host.PressMouseButton(0);
            Host.Step();
            Host.ReleaseMouseButton(0);
            Host.Run(3f);
            // The expected x is 100 * 1920 / 1080 ≈ 177.78 from the orthographic size of 100, and
            // z stays at -2.
            Assert.True(Vector3.Distance(new Vector3(100f * 1920 / 1080, 0, -2), ship.transform.position) < 0.01f);

            ship.DockAtPosition = new Vector2(0, 300);
            ship.Docked = true;
            Host.PressMouseButton(0);
            Host.Run(0.5f);
            Host.ReleaseMouseButton(0);
            Host.Run(10f);
            Assert.True(ship.ReachedDock);
            // The ship stops 25 to 30 units short of the dock point, not on it, so an
            // exact-position check would fail.
            Assert.InRange(Vector2.Distance(ship.transform.position, ship.DockAtPosition), 25, 30);

            // Clicking while docked must undock the ship within one step and log the message.
            Host.PressMouseButton(0);
            Host.Step();
            Assert.False(ship.Docked);
            Assert.Contains("Leaving dock!", Host.Logged);
        }

        /// <summary>
        /// Each requirement is two strings parsed as ints for EditableQualityRequirement. The
        /// overrides array is empty when no landmark is given; otherwise it holds one entry that
        /// maps the landmark to Discovery.
        /// </summary>
        private static object Group(string[] requirement, GameObject[] enable, GameObject[] disable, LandmarkBehaviour landmark = null)
        {
            var type = typeof(EnableByQuality).GetNestedType("EnableGroup", BindingFlags.NonPublic);
            var icon = typeof(EnableByQuality).GetNestedType("ChartIconOverride", BindingFlags.NonPublic);
            var overrides = System.Array.CreateInstance(icon, landmark == null ? 0 : 1);
            if (landmark != null)
            {
                // Passing true allows a non-public constructor on the nested type.
                var entry = System.Activator.CreateInstance(icon, true);
                icon.GetField("Landmark").SetValue(entry, landmark);
                icon.GetField("IconType").SetValue(entry, eIconType.Discovery);
                overrides.SetValue(entry, 0);
            }
            var group = System.Activator.CreateInstance(type, true);
            type.GetField("QualityRequirements").SetValue(group, new[] { new EditableQualityRequirement(int.Parse(requirement[0]), int.Parse(requirement[1]), null) });
            type.GetField("Enable").SetValue(group, enable);
            type.GetField("Disable").SetValue(group, disable);
            type.GetField("ChartIconOverrides").SetValue(group, overrides);
            return group;
        }

        private EnableByQuality Switch(DiContainer container, bool stopAfterFirst, params object[] groups)
        {
            return Scripted<EnableByQuality>("Switch", s =>
            {
                // The element type comes from groups[0], so at least one group is required, and
                // every group must be the same nested type.
                var array = System.Array.CreateInstance(groups[0].GetType(), groups.Length);
                for (var i = 0; i < groups.Length; i++) array.SetValue(groups[i], i);
                typeof(EnableByQuality).GetField("_groups", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(s, array);
                typeof(EnableByQuality).GetField("_stopAfterRequirementsMet", BindingFlags.NonPublic | BindingFlags.Instance).SetValue(s, stopAfterFirst);
                // Injection comes last so the private fields are already set when the component is
                // injected.
                container.Inject(s);
            });
        }

        [Fact]
        public void SceneObjectsAndChartIconsFollowTheCaptainsQualities()
        {
            Get<ICharacterService>().CreateCharacter("Ada", false, false, false);
            Get<ICharacterService>().CurrentCharacter.AcquireQualityAtExplicitLevel(Get<Priderel.Core.Provider.IWellKnownQualityProvider>().Iron(), 5);
            var lamp = new GameObject("Lamp");
            lamp.SetActive(false);
            var dark = new GameObject("Dark");
            var port = new GameObject("Port").AddComponent<LandmarkBehaviour>();
            port.IconType = eIconType.Port;
            var chart = (ChartController)Get<IChartController>();
            chart.Initialise();

            // The captain has Iron at level 5, so the first group's requirement is met. Because
            // stopAfterFirst is true, the second group never disables the lamp. The null entry in
            // the disable list is tolerated.
            Switch(Container, true, Group(new[] { "1", "5" }, new[] { lamp }, new[] { dark, null }, port), Group(new[] { "1", "0" }, new GameObject[0], new[] { lamp }));
            Assert.True(lamp.activeSelf);
            Assert.False(dark.activeSelf);
            Assert.Equal(eIconType.Discovery, chart.Icons[port]);

            // A level-6 requirement fails at level 5. With stopAfterFirst false, the second group
            // still applies and disables the lamp, while dark stays off from before.
            Switch(Container, false, Group(new[] { "1", "6" }, new[] { dark }, new GameObject[0]), Group(new[] { "1", "0" }, new GameObject[0], new[] { lamp }));
            Assert.False(lamp.activeSelf || dark.activeSelf);

            // A fresh container has bindings but no created character, so the group that would
            // enable the lamp is not applied.
            var notLoaded = new DiContainer();
            notLoaded.Instantiate<Skyless.Assets.Code.Skyless.Game.Container.GameInstaller>().InstallBindings();
            Switch(notLoaded, false, Group(new[] { "1", "0" }, new[] { lamp }, new GameObject[0]));
            Assert.False(lamp.activeSelf);
        }
    }
}
