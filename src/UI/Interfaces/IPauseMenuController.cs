/*
 * Pause menu contract; feedback calls hide and reshow it around a report.
 */
namespace Skyless.Assets.Code.Skyless.UI.Interfaces
{
    public interface IPauseMenuController
    {
        void PauseCalled();
        void HideBeforeFeedback();
        void ShowAfterFeedback();
    }
}
