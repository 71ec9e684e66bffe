/*
 * Contract for a title-screen button: its label, whether it can be pressed, and streams of its
 * clicks and selections.
 */
using UniRx;
using UnityEngine.EventSystems;

namespace Skyless.Assets.Code.Skyless.UI.Presenters
{
    public interface ITitlescreenButtonPresenter
    {
        string ButtonText { get; set; }
        void SetInteractable(bool interactable);
        IObservable<Unit> WhenClickButton { get; }
        IObservable<PointerEventData> WhenSelectButton { get; }
    }
}
