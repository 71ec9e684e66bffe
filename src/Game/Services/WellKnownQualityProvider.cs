/*
 * Maps each named well-known quality to a fixed id and fetches it from the quality repository on
 * every call. Nothing is cached, so each call returns whatever the repository holds at that
 * moment. The repository documents a null result for an id it lacks, so any of these methods can
 * return null when the loaded data has no such quality.
 */
using Priderel.Core;
using Priderel.Core.DataInterfaces;
using Priderel.Core.Provider;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// The well-known qualities by their ids in the quality data.
    /// </summary>
    public class WellKnownQualityProvider : IWellKnownQualityProvider
    {
        /// <summary>
        /// Queried on every call, never copied, so results follow the repository's current
        /// contents.
        /// </summary>
        private readonly IQualityRepository _qualities;

        /// <summary>
        /// The repository is only stored here. Whether it has loaded its data is the caller's
        /// concern, and the repository's Ready flag reports it.
        /// </summary>
        public WellKnownQualityProvider(IQualityRepository qualities)
        {
            _qualities = qualities;
        }

        /// <summary>
        /// Each method is a single lookup by a fixed id, and no two methods here share an id.
        /// Changing an id changes which record every caller of that method reads, because the
        /// interface fixes only the method names.
        /// </summary>
        public Quality Adrift() => _qualities.Get(222);
        public Quality BankStorage() => _qualities.Get(223);
        public Quality Crew() => _qualities.Get(206);
        public Quality CriticalDamage() => _qualities.Get(215);
        public Quality CurrentLocomotive() => _qualities.Get(214);
        public Quality Date() => _qualities.Get(213);
        public Quality DiningWithTheDead() => _qualities.Get(212);
        public Quality Fuel() => _qualities.Get(200);
        public Quality FullSteamModeEngaged() => _qualities.Get(217);
        public Quality Hearts() => _qualities.Get(4);
        public Quality Hull() => _qualities.Get(204);
        public Quality Hunger() => _qualities.Get(211);
        public Quality InCombat() => _qualities.Get(218);
        public Quality InTutorial() => _qualities.Get(219);
        public Quality Iron() => _qualities.Get(1);
        public Quality KeyOfDreams() => _qualities.Get(220);
        public Quality Level() => _qualities.Get(221);
        public Quality MaxHold() => _qualities.Get(208);
        public Quality MaxHull() => _qualities.Get(205);
        public Quality MechanicalProblems() => _qualities.Get(216);
        public Quality Mirrors() => _qualities.Get(2);
        public Quality Petrichor() => _qualities.Get(202);
        public Quality Quarters() => _qualities.Get(207);
        public Quality Sovereigns() => _qualities.Get(203);
        public Quality Supplies() => _qualities.Get(201);
        public Quality Terror() => _qualities.Get(210);
        public Quality Veils() => _qualities.Get(3);
        public Quality Weight() => _qualities.Get(209);
    }
}
