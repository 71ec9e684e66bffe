/*
 * Declares one parameterless accessor per quality that game code needs, letting callers fetch a
 * quality by name rather than by id.
 */
namespace Priderel.Core.Provider
{
    /// <summary>
    /// The qualities that the game's own code reads and changes.
    /// </summary>
    public interface IWellKnownQualityProvider
    {
        /// <summary>
        /// Quality equality is by id, so a result compares equal to any other Quality object
        /// carrying the same id.
        /// </summary>
        Quality Adrift();
        Quality BankStorage();
        Quality Crew();
        Quality CriticalDamage();
        Quality CurrentLocomotive();
        Quality Date();
        Quality DiningWithTheDead();
        Quality Fuel();
        Quality FullSteamModeEngaged();
        Quality Hearts();
        Quality Hull();
        Quality Hunger();
        Quality InCombat();
        Quality InTutorial();
        Quality Iron();
        Quality KeyOfDreams();
        Quality Level();
        Quality MaxHold();
        Quality MaxHull();
        Quality MechanicalProblems();
        Quality Mirrors();
        Quality Petrichor();
        Quality Quarters();
        Quality Sovereigns();
        Quality Supplies();
        Quality Terror();
        Quality Veils();
        Quality Weight();
    }
}
