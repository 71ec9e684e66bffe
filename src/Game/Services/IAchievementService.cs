using Skyless.Assets.Code.Skyless.Game.Data.Achievements;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// The platform's achievements.
    /// </summary>
    public interface IAchievementService
    {
        /// <summary>Whether the player is signed in to the GOG platform.</summary>
        bool GogIsSignedIn();

        /// <summary>Counts what changed toward the achievements that watch it.</summary>
        void VisitedRegionsCheck(StateTriggered trigger);
    }
}
