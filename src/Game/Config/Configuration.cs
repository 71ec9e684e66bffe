/*
 * Fills the game's tuning values by deserialising the settings text with System.Text.Json. Each
 * value is a public get/set property because that serialiser fills properties, not fields, by
 * default, and its default name matching is case-sensitive. Keys missing from the JSON leave a
 * property at its default of zero or null.
 */
using System.Text.Json;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Config
{
    /// <summary>
    /// The settings in the text asset Data/Settings (JSON).
    /// </summary>
    public class Configuration : IConfiguration
    {
        public float BaseFuelTime { get; set; }
        public float BaseSupplyConsumption { get; set; }
        public float CrewSupplyConsumption { get; set; }
        public float HeatDissipation { get; set; }
        public float HeatHullDamage { get; set; }
        public int MaxHeat { get; set; }
        public int NearOverheat { get; set; }
        public float OverheatingDuration { get; set; }
        public float OverheatingExitPeriod { get; set; }
        public float OverheatingHeatReduction { get; set; }
        public float BaseTerrorGain { get; set; }
        public float MedTerrorGain { get; set; }
        public float MaxTerrorGain { get; set; }
        public float TerrorLoss { get; set; }
        public float HeatPerBurstLateral { get; set; }
        public float DockAnimDuration { get; set; }
        public float InCombatCheckDistance { get; set; }
        public float LeavingDistance1 { get; set; }
        public float LeavingDistance2 { get; set; }
        public float MinZoom { get; set; }
        public float PunchoutIncrease { get; set; }
        public float FullSteamPunchoutIncrease { get; set; }
        public float CameraClampDistance { get; set; }
        public BetterVector3 PlayerStartLocation { get; set; }
        public float[] SurvivalTimerMods { get; set; }

        public float SurvivalTimerMod(int survivalDifficulty)
        {
            // The difficulty is a direct index into the array, so a value outside 0 to length
            // minus 1 throws IndexOutOfRangeException; with three entries, for example, only
            // difficulties 0, 1 and 2 work.
            return SurvivalTimerMods[survivalDifficulty];
        }

        public static Configuration Load()
        {
            return JsonSerializer.Deserialize<Configuration>(Resources.Load<TextAsset>("Data/Settings").text);
        }
    }
}
