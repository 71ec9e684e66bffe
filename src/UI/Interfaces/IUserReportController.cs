namespace Skyless.Assets.Code.Skyless.UI.Interfaces
{
    public interface IUserReportController
    {
        /// <summary>Makes the form (hidden) and listens for the feedback key.</summary>
        void Initialise();

        /// <summary>Opens a new report unless one is in progress; the pause menu given hides meanwhile.</summary>
        void TryOpenNewReport(IPauseMenuController pauseMenu);
    }
}
