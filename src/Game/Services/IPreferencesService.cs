/*
 * Declares the player's settings as read-write properties. It also declares restoring the
 * defaults, setting preferences up, and checking them against the running game's version with an
 * input handler. MusicLoop and UseGamepad are ints, not on/off flags.
 */
namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// The player's settings, kept between runs.
    /// </summary>
    public interface IPreferencesService
    {
        float MusicVol { get; set; }
        int MusicLoop { get; set; }
        float SFXVol { get; set; }
        bool ParallaxEnabled { get; set; }
        bool FullscreenMode { get; set; }
        bool LargeFontEnabled { get; set; }
        bool LowRezTexEnabled { get; set; }
        int UseGamepad { get; set; }
        string ControllerHardwareId { get; set; }
        void RestoreDefaults();
        void SetupPreferences();
        void VerifyGameVersion(string currentVersion, Handlers.IRuntimeInputHandler inputHandler);
    }
}
