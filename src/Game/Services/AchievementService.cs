using Skyless.Assets.Code.Skyless.Game.Data.Achievements;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// No platform is reachable here, so the player is never signed in.
    /// </summary>
    public class AchievementService : IAchievementService
    {
        public bool GogIsSignedIn()
        {
            return false;
        }

        /// <summary>Nothing counts toward an achievement without a signed-in platform, so there is
        /// nothing to watch, count or set up.</summary>
        public void VisitedRegionsCheck(StateTriggered trigger)
        {
        }

        public void Init()
        {
        }

        public void DisposeOfObserveables()
        {
        }

        public void PlaytestSetup()
        {
        }
    }
}
