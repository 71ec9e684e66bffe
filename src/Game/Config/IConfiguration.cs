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

        /// <summary>Heat each burst of the lateral thrusters adds, per second of their depletion.</summary>
        float HeatPerBurstLateral { get; }

        /// <summary>Seconds the ship takes to glide into a dock.</summary>
        float DockAnimDuration { get; }

        /// <summary>How near a fighting ship must be for the captain to count as in combat.</summary>
        float InCombatCheckDistance { get; }

        /// <summary>Distances past the region's edge where the ship is warned it is leaving, and
        /// where it leaves.</summary>
        float LeavingDistance1 { get; }
        float LeavingDistance2 { get; }

        /// <summary>The camera's nearest zoom, and the fractions of it added when fast or fighting,
        /// and at full steam.</summary>
        float MinZoom { get; }
        float PunchoutIncrease { get; }
        float FullSteamPunchoutIncrease { get; }

        /// <summary>How far past a region's edge the camera may follow the ship.</summary>
        float CameraClampDistance { get; }

        /// <summary>Where a captain's ship starts in space.</summary>
        BetterVector3 PlayerStartLocation { get; }

        /// <summary>How much longer fuel and supplies last at a survival difficulty.</summary>
        float SurvivalTimerMod(int survivalDifficulty);
    }
}
