/*
 * Stores user settings in Unity PlayerPrefs and exposes them as properties that read or write
 * PlayerPrefs on each access. The constructor seeds defaults only for missing keys, so a first
 * launch starts from known values while saved choices are kept. VerifyGameVersion compares the
 * last stored version with fixed thresholds to decide whether input or controller bindings must be
 * reset, then records the current version. Fullscreen, resolution and quality properties go
 * straight to Unity's Screen and QualitySettings instead of PlayerPrefs.
 */
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Services {
    public class PreferencesService : IPreferencesService {
        /// <summary>
        /// Cached copy of the PanelBlur preference, loaded once at construction; the PanelBlur
        /// getter reads this cache rather than PlayerPrefs.
        /// </summary>
        private int _panelBlur;
        
        public PreferencesService() {
            EnsureDefaultValues();
        }
        
        /// <summary>
        /// PlayerPrefs key names; renaming one leaves values saved under the old name unread.
        /// </summary>
        private static class Keys
        {
            public const string GameVersion = "Version";
            public const string FontSize = "FontSize";
            public const string MusicVol = "MusicVol";
            public const string MusicLoop = "MusicLoop";
            public const string SFXVol = "SFXVol";
            public const string EnviromentVol = "EnviromentVol";
            public const string FullscreenMode = "Fullscreen";
            public const string Parallax = "Parallax";
            public const string ChartLegend = "ChartLegend";
            public const string UseGamepad = "UseGamepad";
            public const string ControllerHardwareId = "ControllerHardwareId";
            public const string LargeFont = "LargeFont";
            public const string LowRezTex = "LowRezTex";
            public const string PanelBlur = "PanelBlur";

        }
        
        /// <summary>
        /// A missing version becomes 0.0.0.0.0, whose first three parts 0.0.0 fall at or below both
        /// reset thresholds used by VerifyGameVersion.
        /// </summary>
        private void EnsureDefaultValues()
        {
            if (!PlayerPrefs.HasKey(Keys.GameVersion)) PlayerPrefs.SetString(Keys.GameVersion, "0.0.0.0.0");
            
            if (!PlayerPrefs.HasKey(Keys.FontSize)) PlayerPrefs.SetFloat(Keys.FontSize, 1);
            if (!PlayerPrefs.HasKey(Keys.Parallax)) PlayerPrefs.SetInt(Keys.Parallax, 1);
            if (!PlayerPrefs.HasKey(Keys.LargeFont)) PlayerPrefs.SetInt(Keys.LargeFont, 0);
            if (!PlayerPrefs.HasKey(Keys.LowRezTex)) PlayerPrefs.SetInt(Keys.LowRezTex, 0);
            if (!PlayerPrefs.HasKey(Keys.MusicVol)) PlayerPrefs.SetFloat(Keys.MusicVol, 0.5f);
            if (!PlayerPrefs.HasKey(Keys.MusicLoop)) PlayerPrefs.SetInt(Keys.MusicLoop, 0);
            if (!PlayerPrefs.HasKey(Keys.SFXVol)) PlayerPrefs.SetFloat(Keys.SFXVol, 1);
            if (!PlayerPrefs.HasKey(Keys.EnviromentVol)) PlayerPrefs.SetFloat(Keys.EnviromentVol, 1);
            if (!PlayerPrefs.HasKey(Keys.ChartLegend)) PlayerPrefs.SetInt(Keys.ChartLegend, 1);
            if (!PlayerPrefs.HasKey(Keys.PanelBlur)) PlayerPrefs.SetInt(Keys.PanelBlur, 1);
            _panelBlur = PlayerPrefs.GetInt(Keys.PanelBlur);
            
            // On the Linux player each construction forces windowed mode, whatever was chosen
            // before.
            if (Application.platform == RuntimePlatform.LinuxPlayer)
            {
                Screen.fullScreen = false;
            }
            
            if (!PlayerPrefs.HasKey(Keys.UseGamepad)) PlayerPrefs.SetInt(Keys.UseGamepad, 0);
            if (!PlayerPrefs.HasKey(Keys.ControllerHardwareId)) PlayerPrefs.SetString(Keys.ControllerHardwareId, string.Empty);
        }

        /// <summary>
        /// Both checks read the version saved by the previous run, before it is overwritten. Any
        /// version at or below 1.1.8 is also at or below 1.2.4, so ForceControlReset gets true only
        /// when the controller reset alone applies. For example, 1.2.0 gives true, while 1.0.0 or
        /// the 0.0.0.0.0 default gives false. Storing currentVersion afterwards stops the same
        /// reset from repeating on the next launch.
        /// </summary>
        public void VerifyGameVersion(string currentVersion, Handlers.IRuntimeInputHandler inputHandler)
        {
            // We only need to know what the game version is and if the prefs need updating
            var gameVersion = PlayerPrefs.GetString(Keys.GameVersion);
            var resetInputs = RequiresInputBindingReset(gameVersion);
            var resetController = RequiresControllerBindingReset(gameVersion);

            if (resetInputs || resetController)
            {
                inputHandler.ForceControlReset(!resetInputs);
            }

            PlayerPrefs.SetString(Keys.GameVersion, currentVersion);
        }

        private bool RequiresInputBindingReset(string gameVersion)
        {
            var versionNumbers = gameVersion.Split('.');
            // The first three parts are compared as a whole version: 1.1.8, 1.0.9 and 0.2.0 match,
            // 1.1.9 does not. int.Parse throws if a part is not numeric, and fewer than three parts
            // never matches.
            if (versionNumbers.Length >= 3 && new System.Version(int.Parse(versionNumbers[0]), int.Parse(versionNumbers[1]), int.Parse(versionNumbers[2])) <= new System.Version(1, 1, 8)) return true;
            return false;
        }

        private bool RequiresControllerBindingReset(string gameVersion)
        {
            var versionNumbers = gameVersion.Split('.');
            // Uses the same rule up to 1.2.4: for example, 1.1.9 and 1.2.3 match and 1.3.0 does not.
            if (versionNumbers.Length >= 3 && new System.Version(int.Parse(versionNumbers[0]), int.Parse(versionNumbers[1]), int.Parse(versionNumbers[2])) <= new System.Version(1, 2, 4)) return true;
            return false;
        }
        
        public void SetupPreferences()
        {
        }
        
        /// <summary>
        /// Restores font size, parallax and the three volumes; every other key keeps its current
        /// value.
        /// </summary>
        public void RestoreDefaults()
        {
            PlayerPrefs.SetFloat(Keys.FontSize, 1);
            PlayerPrefs.SetInt(Keys.Parallax, 1);
            MusicVol = 0.5f;
            SFXVol = 1f;
            EnviromentVol = 1f;
        }

        public float FontSize
        {
            get => PlayerPrefs.GetFloat(Keys.FontSize);
            set => PlayerPrefs.SetFloat(Keys.FontSize, value);
        }

        public float MusicVol
        {
            get => PlayerPrefs.GetFloat(Keys.MusicVol);
            set => PlayerPrefs.SetFloat(Keys.MusicVol, value);
        }

        public int MusicLoop
        {
            get => PlayerPrefs.GetInt(Keys.MusicLoop);
            set => PlayerPrefs.SetInt(Keys.MusicLoop, value);
        }

        public float SFXVol
        {
            get => PlayerPrefs.GetFloat(Keys.SFXVol);
            set => PlayerPrefs.SetFloat(Keys.SFXVol, value);
        }
        
        public int ChartLegend
        {
            get => PlayerPrefs.GetInt(Keys.ChartLegend);
            set => PlayerPrefs.SetInt(Keys.ChartLegend, value);
        }
        
        public int UseGamepad
        {
            get => PlayerPrefs.GetInt(Keys.UseGamepad);
            set => PlayerPrefs.SetInt(Keys.UseGamepad, value);
        }
        
        public string ControllerHardwareId
        {
            get => PlayerPrefs.GetString(Keys.ControllerHardwareId);
            set => PlayerPrefs.SetString(Keys.ControllerHardwareId, value);
        }

        public float EnviromentVol
        {
            get => PlayerPrefs.GetFloat(Keys.EnviromentVol);
            set => PlayerPrefs.SetFloat(Keys.EnviromentVol, value);
        }

        /// <summary>
        /// Not kept in PlayerPrefs; it reads and sets Screen.fullScreen directly and logs each
        /// change.
        /// </summary>
        public bool FullscreenMode
        {
            get => Screen.fullScreen;
            set
            {
                Debug.Log($"Fullscreen set to: {value}");
                Screen.fullScreen = value;
            }
        }

        /// <summary>
        /// Stored as an int where only 1 means enabled; any other stored number reads as false.
        /// LargeFontEnabled and LowRezTexEnabled follow the same rule.
        /// </summary>
        public bool ParallaxEnabled
        {
            get => PlayerPrefs.GetInt(Keys.Parallax) == 1;
            set => PlayerPrefs.SetInt(Keys.Parallax, value ? 1 : 0);
        }
        
        public bool LargeFontEnabled
        {
            get => PlayerPrefs.GetInt(Keys.LargeFont) == 1;
            set => PlayerPrefs.SetInt(Keys.LargeFont, value ? 1 : 0);
        }

        public bool LowRezTexEnabled
        {
            get => PlayerPrefs.GetInt(Keys.LowRezTex) == 1;
            set => PlayerPrefs.SetInt(Keys.LowRezTex, value ? 1 : 0);
        }
        
        /// <summary>
        /// Compares against the current window size in Screen.width and Screen.height, not against
        /// any saved value.
        /// </summary>
        public bool MatchStoredResoltuion(int width, int height)
        {
            if (width == Screen.width && height == Screen.height) return true;
            return false;
        }

        public string[] QualitySettingNames => QualitySettings.names;

        /// <summary>
        /// Index into QualitySettingNames, passed straight to QualitySettings.
        /// </summary>
        public int QualitySetting
        {
            get => QualitySettings.GetQualityLevel();
            set => QualitySettings.SetQualityLevel(value);
        }
        
        public int PanelBlur
        {
            get => _panelBlur;
            // Updates the cache and PlayerPrefs together so the two stay equal.
            set
            {
                _panelBlur = value;
                PlayerPrefs.SetInt(Keys.PanelBlur, value);
            }
        }

        public Resolution[] AvailableResolutions => Screen.resolutions;
        
        public Resolution CurrentResolution 
        {
            get => Screen.currentResolution;
            // Uses only the width and height of the given value and keeps the current fullscreen
            // state, read through FullscreenMode.
            set => Screen.SetResolution(value.width, value.height, FullscreenMode);
        }
    }
}
