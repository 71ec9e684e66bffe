/*
 * Interface root in the scene: the root of each area is a field set on the view and exposed
 * through the interface, and MainPanel and SidePanel hold the panel stacks, whose child objects
 * are the panels.
 */
using DG.Tweening;
using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using UnityEngine;
using UnityEngine.UI;

namespace Skyless.Assets.Code.Skyless.UI
{
    /// <summary>
    /// The root of the interface in the scene (the view Prefabs/UI/UIRoot).
    /// </summary>
    public class UIDirector : MonoBehaviour, IUIDirector
    {
        public RectTransform HUDRoot;
        public RectTransform TitleScreenRoot;
        public RectTransform TutorialPopupRoot;
        public RectTransform UserReportingRoot;
        public RectTransform InteractionRoot;
        public RectTransform PopupsRoot;
        public RectTransform MainPanel;
        public RectTransform SidePanel;
        public Image Fader;
        public GameObject ArrowIcons;

        public RectTransform HUD => HUDRoot;
        public RectTransform TitleScreen => TitleScreenRoot;
        public RectTransform TutorialPopup => TutorialPopupRoot;
        public RectTransform UserReporting => UserReportingRoot;
        public RectTransform Interaction => InteractionRoot;
        public RectTransform Popups => PopupsRoot;

        public bool PanelsEmpty()
        {
            return !HasOpenPanel(MainPanel) && !HasOpenPanel(SidePanel);
        }

        private static bool HasOpenPanel(Transform stack)
        {
            // A panel counts as open only if its own active flag is set, so a stack with no
            // children, or only inactive ones, counts as empty.
            foreach (Transform panel in stack)
                if (panel.gameObject.activeSelf)
                    return true;
            return false;
        }

        public void ClearPassedPanel(PanelOrder panel)
        {
            // Destroys every child of the chosen stack, active or not; any value other than
            // MainPanel selects the side stack.
            foreach (Transform open in panel == PanelOrder.MainPanel ? MainPanel : SidePanel)
                Destroy(open.gameObject);
        }

        public void FadeToBlack(float duration)
        {
            Fader.gameObject.SetActive(true);
            // Fades from the fader's current alpha with black kept as the colour, and runs on
            // unscaled time so it still advances at a time scale of 0.
            DOTween.To(() => Fader.color.a, a => Fader.color = new Color(0f, 0f, 0f, a), 1f, duration).SetUpdate(UpdateType.Normal, true);
        }

        public void ToggleArrowIcons(bool visible)
        {
            ArrowIcons.SetActive(visible);
        }
    }
}
