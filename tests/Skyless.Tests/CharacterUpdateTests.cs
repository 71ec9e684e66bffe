using Priderel.Core.Provider;
using Skyless.Assets.Code.Skyless.Game.Data;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Game.Data;
using UnityEngine;
using Xunit;

namespace Skyless.Tests
{
    public class CharacterUpdateTests : GameTest
    {
        private readonly SkylessCharacter _captain;
        private readonly IWellKnownQualityProvider _q;
        private readonly ICharacterUpdateHandler _handler;

        /// <summary>
        /// The base class has already bound the services and loaded the data, so the character
        /// service can create the captain. CurrentCharacter is read only after CreateCharacter, so
        /// it holds that new character.
        /// </summary>
        public CharacterUpdateTests()
        {
            Get<ICharacterService>().CreateCharacter("Ada", false, false, false);
            _captain = Get<ICharacterService>().CurrentCharacter;
            _q = Get<IWellKnownQualityProvider>();
            _handler = Get<ICharacterUpdateHandler>();
        }

        /// <summary>
        /// Every level assertion in this class reads the effective level through this one helper.
        /// </summary>
        private int Level(Priderel.Core.Quality quality) => _captain.GetEffectiveQualityLevel(quality);

        [Fact]
        public void SuppliesDrainEachSecondIntoHungerWhileTheMonthsPass()
        {
            _captain.AcquireQualityAtExplicitLevel(_q.Supplies(), 1);
            _captain.AcquireQualityAtExplicitLevel(_q.Petrichor(), 1);

            // Two minutes in one-second steps use up the single unit each of supplies and
            // petrichor. DiningWithTheDead reaches 1, Date reaches 2, and hunger lands somewhere
            // from 5 to 12.
            for (var second = 0; second < 120; second++) Host.Step(1f);

            Assert.Equal((0, 0, 1, 2), (Level(_q.Supplies()), Level(_q.Petrichor()), Level(_q.DiningWithTheDead()), Level(_q.Date())));
            Assert.InRange(Level(_q.Hunger()), 5, 12);

            // While docked, a further minute leaves the three restocked supplies untouched and
            // Date still at 2.
            Get<IGameState>().IsDocked.Value = true;
            _captain.AcquireQualityAtExplicitLevel(_q.Supplies(), 3);
            for (var second = 0; second < 60; second++) Host.Step(1f);
            Assert.Equal((3, 2), (Level(_q.Supplies()), Level(_q.Date())));
        }

        [Fact]
        public void FuelBurnsByWeightUnlessTimeIsStopped()
        {
            // The first 15 seconds runs at the starting weight and the second at weight 500.
            // Together they leave Fuel at 8 and PercentageThroughFuel at 0.5. With TimeStopped,
            // even 60 seconds burns nothing.
            _handler.FuelReduction(15f);
            _captain.AcquireQualityAtExplicitLevel(_q.Weight(), 500);
            _handler.FuelReduction(15f);

            Assert.Equal(8, Level(_q.Fuel()));
            Assert.Equal(0.5f, _captain.PercentageThroughFuel);
            Get<IGameState>().TimeStopped = true;
            _handler.FuelReduction(60f);
            Assert.Equal(8, Level(_q.Fuel()));
        }

        [Fact]
        public void HeatOverheatsAtTheMaximumThenRecoversAndCools()
        {
            // 60 plus 50 would be 110, but heat stops at 100 and the state turns to Overheat.
            Assert.True(_handler.HeatIncrease(60));
            Assert.True(_handler.HeatIncrease(50));
            Assert.Equal((100, OverheatState.Overheat), (_captain.Heat, _captain.OverheatState));
            Assert.True(_handler.IsPlayerOverheated());

            // A further increase while overheated is accepted and costs hull, leaving Hull at 45
            // and the state at Recover. During Recover the next increase is refused.
            Assert.True(_handler.HeatIncrease(1));
            Assert.Equal((45, OverheatState.Recover), (Level(_q.Hull()), _captain.OverheatState));
            Assert.False(_handler.HeatIncrease(10));

            // Two 2.5-second recovery updates bring heat to 50 and the state back to Normal. One
            // second of play then cools it to 46.
            _handler.OverheatStateUpdate(2.5f);
            _handler.OverheatStateUpdate(2.5f);
            Assert.Equal((50, OverheatState.Normal), (_captain.Heat, _captain.OverheatState));

            Host.Step(1f);
            Assert.Equal(46, _captain.Heat);
            // With the heat bar halved, an increase of 10 adds 20, so 46 becomes 66.
            Get<IGameState>().HeatBarHalved.Value = true;
            _handler.HeatIncrease(10);
            Assert.Equal(66, _captain.Heat);
        }

        [Fact]
        public void OverheatingWithoutEnoughHullIsRefused()
        {
            // Heat is pushed to the maximum, then hull is cut to 5. The next increase is refused,
            // hull stays at 5 and the state stays Overheat until 5 seconds of updates move it to
            // Recover.
            _handler.HeatIncrease(100);
            _captain.AcquireQualityAtExplicitLevel(_q.Hull(), 5);

            Assert.False(_handler.HeatIncrease(1));
            Assert.Equal((5, OverheatState.Overheat), (Level(_q.Hull()), _captain.OverheatState));
            _handler.OverheatStateUpdate(5f);
            Assert.Equal(OverheatState.Recover, _captain.OverheatState);
        }

        [Fact]
        public void TerrorRisesFasterInTheDarkAndFallsInSafety()
        {
            // Terror and its state rise together. 10.5 with the flag set gives level 1 and state
            // 1. 5.5 without it gives 2 and 2. 8.5 with a second argument of -1 takes terror to 0.
            _handler.TerrorIncrease(10.5f, 1, true);
            Assert.Equal((1, 1), (Level(_q.Terror()), _handler.GetTerrorState()));
            _handler.TerrorIncrease(5.5f, 1, false);
            Assert.Equal((2, 2), (Level(_q.Terror()), _handler.GetTerrorState()));
            _handler.TerrorIncrease(8.5f, -1, false);
            Assert.Equal(0, Level(_q.Terror()));

            // At 100, a further increase leaves terror at 100. Once docked, a large call still
            // leaves the level at 100 but resets the state to 0.
            _captain.AcquireQualityAtExplicitLevel(_q.Terror(), 100);
            _handler.TerrorIncrease(2.5f, 2, true);
            Assert.Equal(100, Level(_q.Terror()));
            Get<IGameState>().IsDocked.Value = true;
            _handler.TerrorIncrease(100f, 3, false);
            Assert.Equal((100, 0), (Level(_q.Terror()), _handler.GetTerrorState()));
        }
    }
}
