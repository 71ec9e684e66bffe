/*
 * Builds the heat gauge and fault grid under the HUD root and wires them to character and
 * game-state streams. DisplayHUD sets the gauge's maximum and current heat, then subscribes so
 * that later heat changes, bar halving and manifest-effect changes reach the views. The full-steam
 * methods only forward to the gauge, so DisplayHUD must run before them.
 */
using Skyless.Assets.Code.Skyless.Game.Config;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using Skyless.Assets.Code.Skyless.UI.Presenters;
using Skyless.Assets.Code.Skyless.UI.Presenters.HUD;
using UniRx;

namespace Skyless.Assets.Code.Skyless.UI.Controllers
{
    /// <summary>
    /// The HUD: the heat gauge, following the captain's heat and the full-steam engine, and the
    /// grid of the faults that heat brings on.
    /// </summary>
    public class HUDController : Controller, IHUDController
    {
        private readonly IPresenterFactory<IHeatPresenter> _heatFactory;
        private readonly IPresenterFactory<HUDEffectGridPresenter> _effectGridFactory;
        private readonly ICharacterObservable _characterObservable;
        private readonly ICharacterService _characterService;
        private readonly IGameState _gameState;
        private readonly IConfiguration _config;
        /// <summary>
        /// Assigned only by DisplayHUD; null until then.
        /// </summary>
        private IHeatPresenter _heat;

        public HUDController(IPresenterFactory<IHeatPresenter> heatFactory, IPresenterFactory<HUDEffectGridPresenter> effectGridFactory,
            ICharacterObservable characterObservable, ICharacterService characterService, IGameState gameState, IConfiguration config)
        {
            _heatFactory = heatFactory;
            _effectGridFactory = effectGridFactory;
            _characterObservable = characterObservable;
            _characterService = characterService;
            _gameState = gameState;
            _config = config;
        }

        public void DisplayHUD()
        {
            _heat = _heatFactory.Create(Director.HUD);
            _heat.Init();
            _heat.MaxHeat = _config.MaxHeat;
            // Shows the current heat straight away, so the gauge is right before any change is
            // reported.
            ShowHeat(_characterService.CurrentCharacter.Heat);
            _characterObservable.WhenHeatChange.Subscribe(ShowHeat);
            _gameState.HeatBarHalved.Subscribe(half => _heat.SetHalfBar(half));

            var effectGrid = _effectGridFactory.Create(Director.HUD);
            _characterObservable.WhenManifestEffectChange.Subscribe(effectGrid.UpdateManifestEffects);
        }

        private void ShowHeat(int heat)
        {
            _heat.Heat = heat;
            // Heat at or above MaxHeat counts as overheated: with MaxHeat 10, heat 10 calls
            // Overheated and 9 calls Cooled. One of the two is called on every update, not only
            // when the state flips.
            if (heat >= _config.MaxHeat)
                _heat.Overheated();
            else
                _heat.Cooled();
        }

        /// <summary>
        /// Each of these forwards to the gauge and throws NullReferenceException if DisplayHUD has
        /// not run.
        /// </summary>
        public void OnFullSteamEngageStart(float engagedHeatPercent) => _heat.OnFullSteamEngageStart(engagedHeatPercent);
        public void OnFullSteamEngageStop() => _heat.OnFullSteamEngageStop();
        public void OnFullSteamEngageComplete() => _heat.OnFullSteamEngageComplete();
        public void OnFullSteamDisengageStart() => _heat.OnFullSteamDisengageStart();
        public void OnFullSteamDisengageStop() => _heat.OnFullSteamDisengageStop();
        public void OnFullSteamDisengageComplete() => _heat.OnFullSteamDisengageComplete();
        public void SetFullSteamChargePercentage(float percent) => _heat.SetFullSteamChargePercentage(percent);
    }
}
