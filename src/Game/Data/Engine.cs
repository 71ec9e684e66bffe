/*
 * Equipment subclass that holds tuning values for an engine. These cover an optional active boost,
 * whose settings the Odin inspector lets you edit only while HasActiveBoost is ticked, and passive
 * multipliers for speed and fuel use. It declares data only and has no methods.
 */
using Sirenix.OdinInspector;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Data
{
    public class Engine : Equipment
    {
        [Title("Active boost")]
        public bool HasActiveBoost;

        [EnableIf("HasActiveBoost")]
        [LabelText("Heat Required")]
        [Range(0, 100)]
        public float ActiveHeatRequired = 70f;
        
        [EnableIf("HasActiveBoost")]
        [LabelText("Engage Rate (heat/sec)")]
        public float ActiveEngageHeatPerSecond = 1f;
        
        [EnableIf("HasActiveBoost")]
        [LabelText("Engage Loss Rate (heat/sec)")]
        public float ActiveEngageLossPerSecond = 1f;
        [EnableIf("HasActiveBoost")]
        [LabelText("Engage Loss On Damage (heat)")]
        public float ActiveEngageHeatLossOnDamage = 10f;
        [EnableIf("HasActiveBoost")]
        [LabelText("Disengage Rate (heat/sec)")]
        public float ActiveDisengageHeatPerSecond = 1f;
        
        [EnableIf("HasActiveBoost")]
        [LabelText("Disengage Loss Rate (heat/sec)")]
        public float ActiveDisengageLossPerSecond = 1f;
        
        [EnableIf("HasActiveBoost")]
        [LabelText("Max Speed Multiplier")]
        public float ActiveMaxSpeedMultiplier = 1f;
        
        [EnableIf("HasActiveBoost")]
        [LabelText("Angular Speed Modifier")]
        [Range(0f, 1f)]
        [Tooltip("Note that this fully replaces the normal AngularSpeedModifier; it is not a multiplier / addition")]
        public float ActiveAngularSpeedModifier = 0.3f;
        
        [EnableIf("HasActiveBoost")]
        [LabelText("Fuel Consumption Multiplier")]
        public float ActiveFuelConsumptionMultiplier = 1f;
        
        [EnableIf("HasActiveBoost")]
        [LabelText("Engagement Fuel Cost")]
        [Tooltip("(in barrels)")]
        public float ActiveEngagementFuelCost = 0.25f;
        
        [EnableIf("HasActiveBoost")]
        [LabelText("Min Fuel To Start Charging Engage")]
        [Tooltip("(in barrels). The player needs at least this much fuel to be able to start charging FSM engagement")]
        public float ActiveMinFuelToChargeEngage = 1.25f;
        
        /// <summary>
        /// With the defaults, starting to charge needs 1.25 barrels and charging stops below 1
        /// barrel, a margin equal to the 0.25-barrel engagement cost.
        /// </summary>
        [EnableIf("HasActiveBoost")]
        [LabelText("Charge Cutoff Fuel Amount")]
        [Tooltip("(in barrels). If the player drops below this amount of fuel while charging FSM, charging is disabled")]
        public float ActiveChargeCutoffFuelAmount = 1f;

        [EnableIf("HasActiveBoost")]
        [LabelText("Disable Lateral Thrusters")]
        public bool ActiveBoostDisablesLateralThrusters = true;
        
        /// <summary>
        /// MinValue(1) keeps inspector entries for both passive multipliers at 1 or above; by the
        /// tooltips' examples, the default of 1 leaves speed and fuel use at their base rates.
        /// </summary>
        [Title("Passive boost")]
        [MinValue(1)]
        [LabelText("Max Speed Multiplier")]
        [Tooltip("If this is 2 then the player can move at up to twice the base max speed of their locomotive")]
        public float PassiveMaxSpeedMultiplier = 1f;
        
        [MinValue(1)]
        [LabelText("Fuel Consumption Multiplier")]
        [Tooltip("If this is 2 then fuel will be burnt twice as fast (fuel efficiency will be halved)")]
        public float PassiveFuelConsumptionMultiplier = 1f;
    }
}
