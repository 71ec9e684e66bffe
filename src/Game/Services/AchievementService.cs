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
    }
}
