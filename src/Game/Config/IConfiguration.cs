namespace Skyless.Assets.Code.Skyless.Game.Config
{
    /// <summary>
    /// The game's tuning values, from the settings data.
    /// </summary>
    public interface IConfiguration
    {
        /// <summary>Seconds one unit of fuel lasts at a fuel efficiency of 1.</summary>
        float BaseFuelTime { get; }

        /// <summary>Supplies used each tick, and the extra each crew member uses.</summary>
        float BaseSupplyConsumption { get; }
        float CrewSupplyConsumption { get; }

        /// <summary>Heat points lost each second while cooling normally.</summary>
        float HeatDissipation { get; }

        /// <summary>The share of maximum hull that heat costs while overheated.</summary>
        float HeatHullDamage { get; }
        int MaxHeat { get; }

        /// <summary>The heat above which the gauge warns that an overheat is near.</summary>
        int NearOverheat { get; }

        /// <summary>Seconds an overheat lasts, then seconds of recovery and the heat it removes.</summary>
        float OverheatingDuration { get; }
        float OverheatingExitPeriod { get; }
        float OverheatingHeatReduction { get; }

        /// <summary>Seconds per point of terror gained in rising danger, and lost in safety.</summary>
        float BaseTerrorGain { get; }
        float MedTerrorGain { get; }
        float MaxTerrorGain { get; }
        float TerrorLoss { get; }

        /// <summary>How much longer fuel and supplies last at a survival difficulty.</summary>
        float SurvivalTimerMod(int survivalDifficulty);
    }
}
