/*
 * Contract for the interaction prompt: show it with text and optionally a list of possessions,
 * hide it, lock it, or replace its text.
 */
using System.Collections.Generic;
using Priderel.Presentation.PresentationData;

namespace Skyless.Assets.Code.Skyless.UI.Interfaces
{
    public interface IInteractionPrompt
    {
        void Show(string content);
        void Show(string content, List<PossessionPresentation> possessionPresentations);
        void Hide();
        void SetLocked(bool locked);
        void UpdateText(string text);
    }
}
