/*
 * Runs the survival simulation for the current character: in-game date, supplies, fuel, heat and
 * terror. Initialise wires time ticks and character events to the handlers and keeps every
 * subscription in a list that is disposed on return to the title screen. Supplies and fuel keep a
 * fractional remainder on the character, so a whole quality level drops only once a full unit is
 * used up. Heat moves between Normal, Overheat and Recover through HeatIncrease, HeatDecrease and
 * OverheatStateUpdate. Terror builds up in a bank and is applied in whole points, clamped to
 * 0–100.
 */
using System;
using System.Collections.Generic;
using Priderel.Core;
using Priderel.Core.Provider;
using Priderel.Core.QAssoc;
using Skyless.Assets.Code.Skyless.Game.Config;
using Skyless.Assets.Code.Skyless.Game.Data;
using UniRx;
using UnityEngine;
using Quality = Priderel.Core.Quality;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public class CharacterUpdateHandler : ICharacterUpdateHandler
    {
        private bool HeatThresholdHit;
        /// <summary>
        /// Fractional terror that has built up but is not yet applied; after each whole-point
        /// application only the part below 1 is kept.
        /// </summary>
        private float TerrorBank;
        /// <summary>
        /// Time accumulated since the last reset, in the units of the deltaTime passed to
        /// OverheatStateUpdate; it is zeroed on entering Overheat or Recover.
        /// </summary>
        private float OverheatTimer;
        public const float FCDivideValue = 10.0f;
        private readonly ICharacterObservable _characterObservable;
        /// <summary>
        /// Set only by Initialise, so public methods that read CurrentCharacter assume Initialise
        /// has already run.
        /// </summary>
        private ICharacterService _characterService;
        private readonly IWellKnownQualityProvider _wellKnownQualityProvider;
        private readonly ITime _time;
        private readonly IGameState _gameState;
        private readonly IConfiguration _config;
        private IEquipmentService _equipmentService;
        /// <summary>
        /// Holds every subscription made in Initialise so ReturningToTitle can dispose them
        /// together.
        /// </summary>
        private List<IDisposable> _disposables;
        /// <summary>
        /// Last terror state after the lights-off adjustment, as reported by GetTerrorState; set to
        /// 0 while docked.
        /// </summary>
        int _terrorState;

        private bool _outOfSupplies;
        /// <summary>
        /// Fractional heat reduction built up outside Overheat; zeroed whenever Recover begins.
        /// </summary>
        private float _recoverBank = 0;
        /// <summary>
        /// Multiplies supply consumption in SupplyReduce; 1 leaves consumption unchanged.
        /// </summary>
        private float _haloSuppliesModifier = 1f;
        float ICharacterUpdateHandler.HaloSuppliesMultiplier => _haloSuppliesModifier;

        public CharacterUpdateHandler(ICharacterObservable characterObservable, IWellKnownQualityProvider wellKnownQualityProvider, ITime time, IGameState gameState, IConfiguration config)
        {
            _characterObservable = characterObservable;
            _wellKnownQualityProvider = wellKnownQualityProvider;
            _time = time;
            _gameState = gameState;
            _config = config;
        }

        public void Initialise(ICharacterService characterService, IEquipmentService equipmentService)
        {
            _disposables = new List<IDisposable>();

            _equipmentService = equipmentService;
            _characterService = characterService;

            // Buffer(60) emits once per 60 ticks, so the date advances once every 60 ticks.
            _disposables.Add(_time.WhenTicks.Buffer(60).Subscribe(x => { TimeIncrement(); }));
            // Buffer(1) emits on every tick, so supplies are consumed each tick.
            _disposables.Add(_time.WhenTicks.Buffer(1).Subscribe(x => { SupplyReduce(); }));
            // Time-based buffer firing every 1000 / HeatDissipation milliseconds, truncated to an
            // int; for example, HeatDissipation 4 gives a 250 ms period and so four heat decreases
            // a second.
            _disposables.Add(_time.WhenTicks.Buffer(new TimeSpan(0, 0, 0, 0, (int)(1000 / _config.HeatDissipation))).Subscribe(x => { HeatDecrease(); }));
            _disposables.Add(_characterObservable.WhenQualityLevelChange.Subscribe(QualityLevelChange));
            _disposables.Add(_characterObservable.WhenEquipmentChange.Subscribe(EquipmentChange));
            // Only the GameEnded and Retired statuses are acted on; other status changes are
            // filtered out.
            _disposables.Add(_characterObservable.WhenStatusChange.Where(x => x == CharacterStatus.GameEnded).Subscribe(x => { PlayerHasDied(); } ));
            _disposables.Add(_characterObservable.WhenStatusChange.Where(x => x == CharacterStatus.Retired).Subscribe(x => { PlayerHasWon(); }));
            _disposables.Add(_gameState.ReturningToTitleScreen.Where(x => x == true).Subscribe(y => ReturningToTitle()));
        }

        /// <summary>
        /// After disposal no handler runs until Initialise is called again, which creates a new
        /// list.
        /// </summary>
        private void ReturningToTitle()
        {
            _disposables.ForEach(x => x.Dispose());
            _disposables = new List<IDisposable>();
        }

        public void EquipmentChange(Slot slot)
        {
            if (_characterService.CurrentCharacter == null) { return; }
            _characterService.CurrentCharacter.UpdateEquipList();
        }

        /// <summary>
        /// Fuel efficiency is recomputed from the effective Weight level on every quality change,
        /// not only when weight changes.
        /// </summary>
        public void QualityLevelChange(CharacterQPossession characterQPossession)
        {
            if (_characterService.CurrentCharacter == null) { return; }
            _characterService.CurrentCharacter.FuelEfficiency = CalculateFuelEfficiency(_characterService.CurrentCharacter.GetEffectiveQualityLevel(_wellKnownQualityProvider.Weight()));
        }

        /// <summary>
        /// Returns 250 / weight for positive weight; for example, weight 50 gives 5 and weight 125
        /// gives 2. Zero or negative weight is returned unchanged. An efficiency of 0 makes
        /// FuelReduction burn nothing.
        /// </summary>
        public float CalculateFuelEfficiency(int weight)
        {
            float weightFloat = weight;
            if (weightFloat > 0)
            {
                weightFloat = 250/weightFloat;
            }
            return weightFloat;
        }

        public bool IsPlayerOverheated()
        {
            return _characterService.CurrentCharacter.OverheatState == OverheatState.Overheat;
        }

        public bool IsPlayerRecovering()
        {
            return _characterService.CurrentCharacter.OverheatState == OverheatState.Recover;
        }

        public void PlayerHasDied()
        {
            Console.WriteLine("GAME OVER");
            return;
        }

        public void PlayerHasWon()
        {
            Console.WriteLine("YOU WON");
            return;
        }

        /// <summary>
        /// Adds one to the Date quality unless there is no character, time is stopped, a game is
        /// loading or the ship is docked.
        /// </summary>
        public void TimeIncrement()
        {
            if (_characterService.CurrentCharacter == null) { return; }

            if (_gameState.TimeStopped) { return; }
            if (_gameState.LoadingGame) { return; }           

            if (_gameState.IsDocked.Value) { return; }

            _characterService.CurrentCharacter.AcquireQuality(_wellKnownQualityProvider.Date(), 1);
        }

        /// <summary>
        /// Per-tick consumption is (BaseSupplyConsumption + CrewSupplyConsumption × crew level) ×
        /// halo modifier, divided by SurvivalTimerMod for the survival difficulty. For example,
        /// base 0.001, crew rate 0.0005, crew 4 and modifier 1 give 0.003; a divisor of 2 makes
        /// that 0.0015.
        /// </summary>
        public void SupplyReduce()
        {
            if (_characterService.CurrentCharacter == null) { return; }

            if (_gameState.TimeStopped) { return; }
            if (_gameState.LoadingGame) { return; }

            if (_gameState.IsDocked.Value) { return; }

            float percent = (_config.BaseSupplyConsumption + (_config.CrewSupplyConsumption * _characterService.CurrentCharacter.GetEffectiveQualityLevel(_wellKnownQualityProvider.Crew()))) * _haloSuppliesModifier;

            percent /= _config.SurvivalTimerMod(_characterService.CurrentCharacter.SurvivalDiff);

            SupplyReducePercentage(percent);
        }

        /// <summary>
        /// Supplies and Petrichor are pooled with the fractional remainder and treated as one
        /// stock; whole-unit losses come out of Supplies first and then Petrichor.
        /// </summary>
        public void SupplyReducePercentage(float percent)
        {
            int supply = _characterService.CurrentCharacter.GetEffectiveQualityLevel(_wellKnownQualityProvider.Supplies());
            int petri = _characterService.CurrentCharacter.GetEffectiveQualityLevel(_wellKnownQualityProvider.Petrichor());
            float newSupply = supply + petri + _characterService.CurrentCharacter.PercentageThroughSupply;
            int newSupplyLvl = supply;
            int newPetriLvl = petri;

            // A negative percent only refills the fraction, clamped to 1, and leaves both levels
            // as they are.
            if (percent < 0)
            {
                _characterService.CurrentCharacter.PercentageThroughSupply = Mathf.Clamp01(_characterService.CurrentCharacter.PercentageThroughSupply - percent);
            }
            else
            {
                // Example: supply 2, petrichor 1, fraction 0.3 gives a pool of 3.3; subtracting
                // 0.5 gives 2.8, so the outcome is 2, the fraction becomes 0.8 and one unit is
                // lost, taken from Supplies (2 to 1).
                newSupply = Mathf.Max(0.0f, newSupply - percent);
                int outcomeLvl = Mathf.FloorToInt(newSupply);
                _characterService.CurrentCharacter.PercentageThroughSupply = newSupply - outcomeLvl;

                int lossAmount = supply + petri - outcomeLvl;
                if (lossAmount>0 && supply > 0)
                {
                    newSupplyLvl = Mathf.Max(0, supply - lossAmount);
                    _characterService.CurrentCharacter.AcquireQualityAtExplicitLevel(_wellKnownQualityProvider.Supplies(), newSupplyLvl);
                    lossAmount -= (supply - newSupplyLvl);
                }

                // Example: supply 0, petrichor 1, fraction 0.2, percent 0.5 gives a pool of 0.7,
                // so petrichor drops to 0 and Dining with the Dead rises by 1.
                if (lossAmount > 0 && petri > 0)
                {
                    newPetriLvl = Mathf.Max(0, petri - lossAmount);
                    int taken = petri-newPetriLvl;

                    _characterService.CurrentCharacter.AcquireQualityAtExplicitLevel(_wellKnownQualityProvider.Petrichor(), newPetriLvl);

                    //Dining with the Dead increases by the amount that supplies were lost.
                    _characterService.CurrentCharacter.AcquireQuality(_wellKnownQualityProvider.DiningWithTheDead(), taken);
                    
                    lossAmount -= taken;
                }

                // Loss still left after both stocks are spent means the pool hit zero, so no
                // fractional supply remains.
                if (lossAmount > 0) { _characterService.CurrentCharacter.PercentageThroughSupply = 0f; }
            }
            // Levels not lowered above keep their values from the start of the call, so this is
            // true only when both stocks and the fraction are all zero.
            _outOfSupplies = (newSupplyLvl == 0 && newPetriLvl == 0 && _characterService.CurrentCharacter.PercentageThroughSupply == 0);

            // Hunger rises by one on every call while out of supplies; any call with supplies left
            // resets it to 0.
            if (_outOfSupplies)
            {
                _characterService.CurrentCharacter.AcquireQuality(_wellKnownQualityProvider.Hunger(), 1);
            }
            else if (_characterService.CurrentCharacter.GetEffectiveQualityLevel(_wellKnownQualityProvider.Hunger()) > 0)
            {
                _characterService.CurrentCharacter.AcquireQualityAtExplicitLevel(_wellKnownQualityProvider.Hunger(), 0);
            }

            _characterObservable.SuppliesChange(_characterService.CurrentCharacter.PercentageThroughSupply);
        }

        /// <summary>
        /// BaseFuelTime × FuelEfficiency is how long one fuel unit lasts, so percent = deltaTime /
        /// that product. For example, 60 × 5 = 300 and deltaTime 0.5 burn 1/600 of a unit. Unlike
        /// supplies, fuel is not skipped while docked.
        /// </summary>
        public void FuelReduction(float deltaTime)
        {
            if (_characterService.CurrentCharacter == null) { return; }
            if (_gameState.TimeStopped) { return; }
            if (_gameState.LoadingGame) { return; }

            float percent =  _config.BaseFuelTime * _characterService.CurrentCharacter.FuelEfficiency;
            if (percent > 0)
            {
                percent = deltaTime * (1f / percent);
            }

            percent /= _config.SurvivalTimerMod(_characterService.CurrentCharacter.SurvivalDiff);

            FuelReductionPercentage(percent);
        }

        /// <summary>
        /// Same fractional carry as supplies: fuel plus the remainder, minus percent, floored at 0.
        /// The level is written only when the whole part changes.
        /// </summary>
        public void FuelReductionPercentage(float percent)
        {
            Quality fuelQuality = _wellKnownQualityProvider.Fuel();
            int fuel = _characterService.CurrentCharacter.GetEffectiveQualityLevel(fuelQuality);
            float newFuel = fuel + _characterService.CurrentCharacter.PercentageThroughFuel;

            newFuel = Mathf.Max(0.0f, newFuel - percent);
            int outcomeLvl = Mathf.FloorToInt(newFuel);
            _characterService.CurrentCharacter.PercentageThroughFuel = newFuel - outcomeLvl;

            if (outcomeLvl != fuel) { _characterService.CurrentCharacter.AcquireQualityAtExplicitLevel(fuelQuality, outcomeLvl); }

            _characterObservable.FuelChange(_characterService.CurrentCharacter.PercentageThroughFuel);
        }

        /// <summary>
        /// Returns whether the heat request was accepted. It returns false with no character, when
        /// time is frozen (unless evenIfTimeFrozen) or a game is loading, during Recover, and when
        /// an overheated ship cannot pay the hull cost.
        /// </summary>
        public bool HeatIncrease(int heatIncrease, bool evenIfTimeFrozen = false)
        {
            if (_characterService.CurrentCharacter == null) { return false; }

            if ((_gameState.TimeStopped && !evenIfTimeFrozen) || _gameState.LoadingGame)
            {
                return false;
            }

            // A zero increase is accepted without touching heat or state.
            if (heatIncrease == 0) { return true; }

            if (_characterService.CurrentCharacter.OverheatState == OverheatState.Recover)
            {
                return false;
            }

            // While overheated, heat is not added; instead the action costs MaxHull ×
            // HeatHullDamage, truncated. For example, MaxHull 100 and HeatHullDamage 0.25 cost 25
            // hull, paid only if Hull is above 25, and this also moves the ship into Recover.
            if(_characterService.CurrentCharacter.OverheatState == OverheatState.Overheat)
            {
                int hull = (int)(_characterService.CurrentCharacter.QualitiesPossessedDictionary()[_wellKnownQualityProvider.MaxHull()].EffectiveLevel * _config.HeatHullDamage);
                if (_characterService.CurrentCharacter.QualitiesPossessedDictionary()[_wellKnownQualityProvider.Hull()].EffectiveLevel > hull)
                {
                    OverheatTimer = 0;
                    _characterService.CurrentCharacter.OverheatState = OverheatState.Recover;
                    _recoverBank = 0;

                    _characterService.CurrentCharacter.AcquireQuality(_wellKnownQualityProvider.Hull(), -hull);
                    return true;
                }
                else
                {
                    return false;
                }
            }
            // With HeatBarHalved the increase is doubled; either way heat is capped at MaxHeat.
            _characterService.CurrentCharacter.Heat = _gameState.HeatBarHalved.Value ? Math.Min(_config.MaxHeat, _characterService.CurrentCharacter.Heat + (2 * heatIncrease)): Math.Min(_config.MaxHeat, _characterService.CurrentCharacter.Heat + heatIncrease);
            _characterObservable.HeatChange(_characterService.CurrentCharacter.Heat);

            if (_characterService.CurrentCharacter.OverheatState == OverheatState.Normal)
            {
                // Because of the cap, hitting MaxHeat exactly is how Normal turns into Overheat.
                if (_characterService.CurrentCharacter.Heat == _config.MaxHeat)
                {
                    OverheatTimer = 0;
                    _characterService.CurrentCharacter.OverheatState = OverheatState.Overheat;
                }
            }
            return true;
        }

        /// <summary>
        /// Only the Normal state cools here, by 1 per call (2 with HeatBarHalved), never below 0;
        /// HeatChange is raised even when heat is unchanged.
        /// </summary>
        public void HeatDecrease()
        {
            if (_characterService.CurrentCharacter == null) { return; }
            if (_gameState.TimeStopped) { return; }
            if (_gameState.LoadingGame) { return; }

            if(_characterService.CurrentCharacter.OverheatState == OverheatState.Normal)
            {
                _characterService.CurrentCharacter.Heat = _gameState.HeatBarHalved.Value ? Math.Max(0, _characterService.CurrentCharacter.Heat - 2) : Math.Max(0, _characterService.CurrentCharacter.Heat - 1);
            }

            _characterObservable.HeatChange(_characterService.CurrentCharacter.Heat);
        }

        /// <summary>
        /// Overheat lasts until the timer reaches OverheatingDuration, then Recover begins. Any
        /// other state runs the cooling branch below.
        /// </summary>
        public void OverheatStateUpdate(float deltaTime)
        {
            OverheatTimer += deltaTime;

            if (_characterService.CurrentCharacter.OverheatState == OverheatState.Overheat)
            {
                if(OverheatTimer >= _config.OverheatingDuration)
                {
                    OverheatTimer = 0;
                    _characterService.CurrentCharacter.OverheatState = OverheatState.Recover;
                    _recoverBank = 0;
                }
            }
            else
            {
                // Heat falls at OverheatingHeatReduction per OverheatingExitPeriod, banked
                // fractionally. For example, period 2, reduction 10 and deltaTime 0.1 add 0.5 per
                // call; the bank goes 0.5, 1.0, 1.5, and only at 1.5 is one point removed, leaving
                // 0.5.
                float effect = deltaTime / _config.OverheatingExitPeriod * _config.OverheatingHeatReduction;
                _recoverBank += effect;
                if (_recoverBank > 1)
                {
                    _characterService.CurrentCharacter.Heat -= (int)(_recoverBank);
                    _characterObservable.HeatChange(_characterService.CurrentCharacter.Heat);
                    _recoverBank = _recoverBank % 1;
                }
                // The state goes back to Normal once the timer, last zeroed on entering Recover,
                // reaches OverheatingExitPeriod.
                if (OverheatTimer >= _config.OverheatingExitPeriod)
                {
                    _characterService.CurrentCharacter.OverheatState = OverheatState.Normal;
                }
            }
        }

        public void TerrorIncrease(float deltaTime, int terrorState, bool lightsOn)
        {
            if (_characterService.CurrentCharacter == null) { return; }

            if (_gameState.TimeStopped) { return; }
            if (_gameState.LoadingGame) { return; }

            if(_gameState.IsDocked.Value)
            {
                _terrorState = 0;
                return;
            }

            // With the lights off, a positive state is raised by one, so state 1 counts as 2 and
            // state 2 counts as 3.
            if(terrorState > 0)
            {
                if (lightsOn == false)
                {
                    terrorState++;
                }
            }

            // Configured values act as time per point, since the bank grows by deltaTime / amount.
            // For example, a gain of 5 with deltaTime 1 adds 0.2 per call.
            float terrorAmount = 0;
            switch (terrorState)
            {
                default:
                    break;
                case 3:
                    terrorAmount = _config.MaxTerrorGain;
                    break;
                case 2:
                    terrorAmount = _config.MedTerrorGain;
                    break;
                case 1:
                    terrorAmount = _config.BaseTerrorGain;
                    break;
                case -1:
                    terrorAmount = _config.TerrorLoss;
                    break;
            }

            _terrorState = terrorState;

            if (terrorState != 0)
            {
                TerrorBank += deltaTime * (1f / terrorAmount);
                if (TerrorBank > 1)
                {
                    // Only the whole part is applied, negated for state -1 so TerrorLoss lowers
                    // terror.
                    TerrorIncrease(terrorState == -1 ? (int)(-TerrorBank) : (int)TerrorBank);
                    TerrorBank = TerrorBank % 1;
                }
            }
        }

        /// <summary>
        /// The result is clamped to 0–100 and is written only when terror is below 100 or the
        /// change is negative, so rises at 100 do nothing.
        /// </summary>
        public void TerrorIncrease(int terrorIncrease)
        {
            int terror = _characterService.CurrentCharacter.GetEffectiveQualityLevel(_wellKnownQualityProvider.Terror());
            int outcomeLvl = terror + terrorIncrease;
            if (outcomeLvl > 100) { outcomeLvl = 100; }
            if (outcomeLvl < 0) { outcomeLvl = 0; }
            if (terror < 100 || terrorIncrease < 0) { _characterService.CurrentCharacter.AcquireQualityAtExplicitLevel(_wellKnownQualityProvider.Terror(), outcomeLvl); }
        }

        public void ResetTerror()
        {
        }

        public int GetTerrorState()
        {
            return _terrorState;
        }

        /// <summary>
        /// Takes effect on the next SupplyReduce; for example, 0.5 halves consumption. No range
        /// check is made.
        /// </summary>
        public void SetHaloSuppliesModifier(float newPercent)
        {
            _haloSuppliesModifier = newPercent;
        }
    }
}
