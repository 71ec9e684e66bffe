using System.Collections.Generic;
using System.Linq;
using Skyless.Assets.Code.Skyless.Audio.Interfaces;
using Skyless.Assets.Code.Skyless.Audio.Services;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using Skyless.Assets.Code.Skyless.UI.Popups;
using Skyless.Assets.Code.Skyless.UI.Presenters;
using Skyless.Assets.Code.Skyless.UI.Presenters.HUD;
using UnityEngine;
using Xunit;
using Effect = Skyless.Assets.Code.Skyless.Game.Player.HeatQualitativeConsequence.ManifestEffect;

namespace Skyless.Tests
{
    public class HudTests : UITest
    {
        private readonly IHUDController _hud;

        public HudTests()
        {
            Get<ITooltip>().Init();
            _hud = Get<IHUDController>();
        }

        /// <summary>
        /// Searches UIRoot including inactive children, so a presenter is found even while hidden.
        /// </summary>
        private T Made<T>() where T : Component => UIRoot.GetComponentInChildren<T>(true);

        [Fact]
        public void HeatGaugeWarnsAlarmsEasesDownAndShowsFullSteam()
        {
            _hud.DisplayHUD();
            var bar = Made<HeatPresenter>();
            var handler = Get<ICharacterUpdateHandler>();
            // At 90 heat the warning sound plays, the alarm does not, and the bar fills to 0.9.
            handler.HeatIncrease(90);
            Host.Step();
            Assert.Equal((true, false, 0.9f), (bar.WarningSFX.Source.isPlaying, bar.AlarmLoop.Source.isPlaying, bar.Bar.fillAmount));

            // Going past the maximum, 90 plus 20, starts the alarm and sets FullRed to 2 and Pulse
            // to 1.
            handler.HeatIncrease(20);
            Assert.Equal((true, 2, 1), (bar.AlarmLoop.Source.isPlaying, bar.FullRedAnimator.GetInteger("FullRed"), bar.BarAnimator.GetInteger("Pulse")));

            // Two 5-second recovery updates stop the alarm and the pulse, but after one frame the
            // fill still reads between 0.85 and 0.95. After more time, with time stopped, it
            // matches heat / 100 to three places.
            handler.OverheatStateUpdate(5f);
            handler.OverheatStateUpdate(5f);
            Host.Step();
            Assert.Equal((false, 0), (bar.AlarmLoop.Source.isPlaying, bar.BarAnimator.GetInteger("Pulse")));
            Assert.InRange(bar.Bar.fillAmount, 0.85f, 0.95f);
            Host.Run(2f);
            Get<IGameState>().TimeStopped = true;
            Host.Run(1f);
            var heat = Get<ICharacterService>().CurrentCharacter.Heat / 100f;
            Assert.Equal((false, 0), (bar.WarningSFX.Source.isPlaying, bar.FullRedAnimator.GetInteger("FullRed")));
            Assert.Equal(heat, bar.Bar.fillAmount, 3);
            // A heat notice of 95 alone restarts the warning. Sending the real heat back and
            // waiting a second stops it.
            var observable = Get<ICharacterObservable>();
            observable.HeatChange(95);
            Host.Step();
            Assert.True(bar.WarningSFX.Source.isPlaying);
            observable.HeatChange(Get<ICharacterService>().CurrentCharacter.Heat);
            Host.Run(1f);
            Assert.False(bar.WarningSFX.Source.isPlaying);

            // With the bar halved, engaging full steam at 0.3 and charging to half gives a
            // full-steam fill of 0.3 × 0.5 = 0.15, added on top of the heat fill. On completion
            // the full-steam bar shows the whole 0.3.
            Get<IGameState>().HeatBarHalved.Value = true;
            _hud.OnFullSteamEngageStart(0.3f);
            _hud.SetFullSteamChargePercentage(0.5f);
            Host.Step();
            var size = bar.BarSizeAnimator;
            Assert.Equal((true, true, 2f), (size.GetBool("HalfBar"), size.GetBool("BeginEngaging"), size.GetFloat("FlashSpeed")));
            Assert.Equal(0.15f, bar.FullSteamBar.fillAmount, 3);
            Assert.Equal(heat + 0.15f, bar.Bar.fillAmount, 3);
            _hud.OnFullSteamEngageComplete();
            Host.Step();
            Assert.Equal((false, true), (size.GetBool("BeginEngaging"), size.GetBool("CompleteEngaging")));
            Assert.Equal(0.3f, bar.FullSteamBar.fillAmount);

            Host.PointerEnter(bar.TooltipObj);
            Assert.StartsWith("You no longer meet the requirements", Made<TooltipPresenter>().Body.text);
        }

        [Fact]
        public void NotifierCountsStoryletsAndHidesAtNone()
        {
            // The notifier starts hidden. A count of 1 gives the singular text and 3 the plural. 0
            // hides it and any later positive count shows it again. One click runs the handler
            // once.
            var notifier = Get<IPresenterFactory<INotifierPresenter>>().Create(Get<IUIDirector>().HUD);
            var view = (NotifierPresenter)notifier;
            var clicks = 0;
            notifier.SetOnClick(() => clicks++);
            Assert.False(view.GetActive());

            notifier.UpdateNumber(1);
            Assert.Equal((true, "1 storylet available"), (view.GetActive(), view.StoryletsAvailableText.text));
            notifier.UpdateNumber(3);
            Assert.Equal("3 storylets available", view.StoryletsAvailableText.text);
            Host.Click(view.gameObject);
            notifier.UpdateNumber(0);
            Assert.Equal((false, 1), (view.GetActive(), clicks));
            notifier.UpdateNumber(2);
            Assert.True(view.GetActive());
            view.HideNotifierUIObject();
            view.ShowNotifierUIObject();
            Assert.True(view.GetActive());
        }

        [Fact]
        public void IndexScrollsPastItsHeightAndRunsTheClickedItem()
        {
            // Resolved before the index is built; its static Instance supplies the effects source
            // checked at the end.
            Get<ISFXService>();
            var index = (IndexPresenter)Get<IPresenterFactory<IIndexPresenter>>().Create(Get<IUIDirector>().HUD);
            var clicked = new List<int>();
            // Five visible items fit without vertical scrolling. A sixth, even though hidden,
            // turns scrolling on and is counted among the content's children.
            var items = Enumerable.Range(0, 5).Select(i => index.AddItem(i, "Area " + i, () => clicked.Add(i), false)).ToList();
            var scroll = index.ScrollView.GetComponent<UnityEngine.UI.ScrollRect>();
            Assert.False(scroll.vertical);
            var hidden = index.AddItem(5, "Shop", () => clicked.Add(5), true);
            Assert.Equal((true, true, 6), (scroll.vertical, hidden.Hidden, index.ScrollContent.childCount));

            // Clicking the third item runs only its action and plays the area list click sound.
            Host.Click(((Component)items[2]).gameObject);
            Assert.Equal(new[] { 2 }, clicked);
            var effects = SFXService.Instance.EffectsSource;
            Assert.Equal(("area list click", true), (effects.clip.name, effects.isPlaying));
        }

        [Fact]
        public void FaultIconsAppearOnceAndClearWithTheirTooltips()
        {
            _hud.DisplayHUD();
            var grid = Made<HUDEffectGridPresenter>().Trans;
            var faults = Get<ICharacterObservable>();
            string Icons() => string.Join(",", Enumerable.Range(0, grid.childCount).Select(i => grid.GetChild(i).name));
            // After both lists the grid holds one DecreasedThrust and one FaultyWeapon icon. An
            // effect already shown is not added again, and the second weapon fault adds no second
            // icon.
            faults.ManifestEffectChange(new List<Effect> { Effect.ThrusterOff, Effect.PrimaryWeaponOff });
            faults.ManifestEffectChange(new List<Effect> { Effect.ThrusterOff, Effect.PrimaryWeaponOff, Effect.SecondaryWeaponOff });
            Assert.Equal("DecreasedThrust(Clone),FaultyWeapon(Clone)", Icons());

            Host.PointerEnter(grid.GetChild(1).gameObject);
            var tip = Made<TooltipPresenter>();
            Assert.Equal((true, "You can no longer fire one of your weapons!"), (tip.GetActive(), tip.Title.text));

            // Icons follow the latest list. Dropping ThrusterOff removes DecreasedThrust, the
            // remaining weapon fault keeps FaultyWeapon, and ThrusterOverdrive adds
            // IncreasedLatThrust. An empty list clears the grid before ThrusterOff brings its icon
            // back.
            faults.ManifestEffectChange(new List<Effect> { Effect.SecondaryWeaponOff, Effect.ThrusterOverdrive });
            Host.Step();
            Assert.Equal("FaultyWeapon(Clone),IncreasedLatThrust(Clone)", Icons());
            faults.ManifestEffectChange(new List<Effect>());
            faults.ManifestEffectChange(new List<Effect> { Effect.ThrusterOff });
            Host.Step();
            Assert.Equal("DecreasedThrust(Clone)", Icons());
        }
    }
}
