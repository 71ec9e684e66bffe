namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// The story events the captain goes through.
    /// </summary>
    public interface IStoryletController
    {
        void InitController();

        /// <summary>Takes the captain to the event at once.</summary>
        void GoToDiscoveryMustEvent(int eventId);

        /// <summary>Takes the captain back to the event they were in when the game was saved.</summary>
        void CheckForStartingEvent();
    }
}
