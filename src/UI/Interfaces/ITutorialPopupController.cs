/*
 * Contract for the tutorial popup: it displays a given tutorial and handles its close and disable
 * buttons.
 */
using Skyless.Assets.Code.Skyless.UI.Presenters.Generic.Tutorial;

namespace Skyless.Assets.Code.Skyless.UI.Interfaces
{
    public interface ITutorialPopupController
    {
        void DisplayTutorial(Tutorial tutorial);
        void CloseButton();
        void DisableButton();
    }
}
