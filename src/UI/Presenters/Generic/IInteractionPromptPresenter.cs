/*
 * Contract for the prompt's view: the bubble's text and lock, the requirements root, and the
 * visibility of the whole object.
 */
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.UI.Presenters.Generic
{
    public interface IInteractionPromptPresenter
    {
        void Show(string content, bool hasRequirements);
        void Hide();
        void ShowInteractionUIObject();
        void HideInteractionUIObject();
        RectTransform RequirementRoot();
        void SetLocked(bool locked);
        void SetText(string text);
    }
}
