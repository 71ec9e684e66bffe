using System.Collections.Generic;
using Skyless.Assets.Code.Skyless.Game.Handlers;
using Skyless.Assets.Code.Skyless.Game.Services;
using UnityEngine;
using Xunit;

namespace Skyless.Tests
{
    public class PreferencesServiceTests : GameTest
    {
        private class InputHandler : IRuntimeInputHandler
        {
            public readonly List<bool> Resets = new List<bool>();
            public void ForceControlReset(bool controllerOnly) => Resets.Add(controllerOnly);
        }

        [Fact]
        public void PreferencesStartAtTheirDefaultsAndAreKeptForTheNextRun()
        {
            var preferences = Get<IPreferencesService>();
            Assert.Equal((0.5f, 1f, 0, true), (preferences.MusicVol, preferences.SFXVol, preferences.MusicLoop, preferences.ParallaxEnabled));
            Assert.False(Screen.fullScreen);

            preferences.MusicVol = 0.2f;
            preferences.ParallaxEnabled = false;
            Host.PersistentDataPath = DataPath;
            var nextRun = new PreferencesService();
            Assert.Equal((0.2f, false), (nextRun.MusicVol, nextRun.ParallaxEnabled));

            nextRun.RestoreDefaults();
            Assert.Equal((0.5f, true), (preferences.MusicVol, preferences.ParallaxEnabled));
        }

        [Fact]
        public void AnUpgradeFromAnOldVersionResetsTheControlsOnce()
        {
            var preferences = Get<IPreferencesService>();
            var input = new InputHandler();

            preferences.VerifyGameVersion("1.3.0", input);
            preferences.VerifyGameVersion("1.3.0", input);
            PlayerPrefs.SetString("Version", "1.2.3");
            preferences.VerifyGameVersion("1.3.0", input);
            PlayerPrefs.SetString("Version", "1.1");
            preferences.VerifyGameVersion("1.3.0", input);

            Assert.Equal(new[] { false, true }, input.Resets);
            Assert.Equal("1.3.0", PlayerPrefs.GetString("Version"));
        }
    }
}
