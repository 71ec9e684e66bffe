/*
 * The prompt has two levels of visibility: Show and Hide switch only the bubble, while
 * ShowInteractionUIObject and HideInteractionUIObject switch the whole view, so nothing shows
 * while the view is off, whatever Show did.
 */
using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using UnityEngine;
using UnityEngine.UI;

namespace Skyless.Assets.Code.Skyless.UI.Presenters.Generic
{
    /// <summary>
    /// The prompt shown when the ship can interact with something: its text, the qualities it
    /// requires, and whether it is locked.
    /// </summary>
    public class InteractionPromptPresenter : Presenter, IInteractionPromptPresenter
    {
        public override string PrefabPath => "Prefabs/UI/Views/Generic/InteractionPrompt";

        public GameObject Bubble;
        public Text Content;
        public RectTransform Requirements;
        public GameObject LockedIcon;

        public void Show(string content, bool hasRequirements)
        {
            Content.text = content;
            // The requirements row is hidden when there are none, so an empty row does not show.
            Requirements.gameObject.SetActive(hasRequirements);
            Bubble.SetActive(true);
        }

        public void Hide()
        {
            Bubble.SetActive(false);
        }

        public void ShowInteractionUIObject()
        {
            SetActive(true);
        }

        public void HideInteractionUIObject()
        {
            SetActive(false);
        }

        /// <summary>
        /// Callers place requirement views under this root, and Show turns the same object on or
        /// off.
        /// </summary>
        public RectTransform RequirementRoot()
        {
            return Requirements;
        }

        public void SetLocked(bool locked)
        {
            LockedIcon.SetActive(locked);
        }

        /// <summary>
        /// Changes only the text and leaves the bubble's visibility and the requirements as they
        /// are.
        /// </summary>
        public void SetText(string text)
        {
            Content.text = text;
        }
    }
}
