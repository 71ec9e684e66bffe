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

        /// <summary>Starts watching what the achievements count.</summary>
        void Init();

        /// <summary>Stops watching, as the game returns to the title screen.</summary>
        void DisposeOfObserveables();

        /// <summary>Readies the achievements for a play-test.</summary>
        void PlaytestSetup();

        /// <summary>Counts what changed toward the achievements that watch it.</summary>
        void VisitedRegionsCheck(StateTriggered trigger);
    }
}
