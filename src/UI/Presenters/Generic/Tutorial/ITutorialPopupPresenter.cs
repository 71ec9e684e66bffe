/*
 * Contract for the tutorial popup's view: the containers for tips and footer, its scroll area, the
 * focused and unfocused gamepad hints, and its visibility.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Skyless.Assets.Code.Skyless.UI.Presenters.Generic.Tutorial
{
    public interface ITutorialPopupPresenter
    {
        Transform Footer { get; }
        GameObject GPFocusedRoot { get; }
        GameObject GPUnfocusedRoot { get; }
        ScrollRect ScrollRect { get; }
        Transform TipsContainer { get; }
        void Init();
        void SetActive(bool active);
        bool GetActive();
        void Dispose();
    }
}
