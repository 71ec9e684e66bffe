/*
 * Tests PreferencesService on three points: defaults, persistence to a fresh instance, and
 * VerifyGameVersion. VerifyGameVersion compares the stored "Version" PlayerPref with the running
 * version. From the cases below, the outcome is: the same version resets nothing; 1.1 resets
 * nothing; 1.1.9 and 1.2.3 clear only the hardware id; 1.0.9 clears both the gamepad choice and
 * the hardware id. Each check stores the running version afterwards.
 */
using Skyless.Assets.Code.Skyless.Game.Handlers;
using Skyless.Assets.Code.Skyless.Game.Services;
using UnityEngine;
using Xunit;

namespace Skyless.Tests
{
    public class PreferencesServiceTests : GameTest
    {
        [Fact]
        public void PreferencesStartAtTheirDefaultsAndAreKeptForTheNextRun()
        {
            var preferences = Get<IPreferencesService>();
            Assert.Equal((0.5f, 1f, 0, true), (preferences.MusicVol, preferences.SFXVol, preferences.MusicLoop, preferences.ParallaxEnabled));
            Assert.False(Screen.fullScreen);

            preferences.MusicVol = 0.2f;
            preferences.ParallaxEnabled = false;
            // The data path is set before the second service is built so that it reads what the
            // first one wrote.
            Host.PersistentDataPath = DataPath;
            var nextRun = new PreferencesService();
            Assert.Equal((0.2f, false), (nextRun.MusicVol, nextRun.ParallaxEnabled));

            // Restoring defaults on the second instance shows on the first, so both read the same
            // stored values.
            nextRun.RestoreDefaults();
            Assert.Equal((0.5f, true), (preferences.MusicVol, preferences.ParallaxEnabled));
        }

        [Fact]
        public void AnUpgradeFromAnOldVersionResetsTheStoredControlsOnce()
        {
            var preferences = Get<IPreferencesService>();
            var input = Get<IRuntimeInputHandler>();
            void Choose() => (preferences.UseGamepad, preferences.ControllerHardwareId) = (1, "pad-7");

            Choose();
            // The first check against 1.3.0 clears both values. A second check with the same
            // version leaves them alone, because the version was stored in between.
            preferences.VerifyGameVersion("1.3.0", input);
            Assert.Equal((0, ""), (preferences.UseGamepad, preferences.ControllerHardwareId));

            Choose();
            preferences.VerifyGameVersion("1.3.0", input);
            Assert.Equal((1, "pad-7"), (preferences.UseGamepad, preferences.ControllerHardwareId));

            PlayerPrefs.SetString("Version", "1.2.3");
            preferences.VerifyGameVersion("1.3.0", input);
            Assert.Equal((1, ""), (preferences.UseGamepad, preferences.ControllerHardwareId));

            Choose();
            PlayerPrefs.SetString("Version", "1.0.9");
            preferences.VerifyGameVersion("1.3.0", input);
            Assert.Equal((0, ""), (preferences.UseGamepad, preferences.ControllerHardwareId));

            Choose();
            PlayerPrefs.SetString("Version", "1.1.9");
            preferences.VerifyGameVersion("1.3.0", input);
            Assert.Equal((1, ""), (preferences.UseGamepad, preferences.ControllerHardwareId));

            Choose();
            PlayerPrefs.SetString("Version", "1.1");
            preferences.VerifyGameVersion("1.3.0", input);
            Assert.Equal((1, "pad-7"), (preferences.UseGamepad, preferences.ControllerHardwareId));
            Assert.Equal("1.3.0", PlayerPrefs.GetString("Version"));
        }
    }
}
