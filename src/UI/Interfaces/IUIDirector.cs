using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.UI.Interfaces
{
    /// <summary>
    /// The interface's root: the places presenters are made under, and the panel stacks.
    /// </summary>
    public interface IUIDirector
    {
        RectTransform HUD { get; }
        RectTransform TitleScreen { get; }
        RectTransform TutorialPopup { get; }
        RectTransform UserReporting { get; }
        RectTransform Interaction { get; }
        RectTransform Popups { get; }

        /// <summary>True when no panel is open in either stack.</summary>
        bool PanelsEmpty();

        /// <summary>Closes every panel in the stack.</summary>
        void ClearPassedPanel(PanelOrder panel);

        /// <summary>Fades the screen to black over the given seconds, whatever the time scale.</summary>
        void FadeToBlack(float duration);

        /// <summary>Shows or hides the gamepad's arrow hints.</summary>
        void ToggleArrowIcons(bool visible);
    }
}
