// Stand-in for UniRx's Unity UI bindings: a Button's clicks and an object's pointer-enter events
// (from the event system, here Host.Click and Host.PointerEnter) as observables.
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;
using UnityEngine.UI;

namespace UniRx
{
    public static class UnityUIComponentExtensions
    {
        public static IObservable<Unit> OnClickAsObservable(this Button button) =>
            Observable.Create<Unit>(o =>
            {
                UnityAction call = () => o.OnNext(Unit.Default);
                button.onClick.AddListener(call);
                return new ActionDisposable(() => button.onClick.RemoveListener(call));
            });
    }
}

namespace UniRx.Triggers
{
    // Added to an object to report the pointer entering it; completes when destroyed.
    public class ObservablePointerEnterTrigger : MonoBehaviour, IPointerEnterHandler
    {
        private Subject<PointerEventData> m_OnPointerEnter;

        void IPointerEnterHandler.OnPointerEnter(PointerEventData eventData) => m_OnPointerEnter?.OnNext(eventData);

        public IObservable<PointerEventData> OnPointerEnterAsObservable() =>
            m_OnPointerEnter ??= new Subject<PointerEventData>();

        private void OnDestroy() => m_OnPointerEnter?.OnCompleted();
    }

    public static class ObservableTriggerExtensions
    {
        public static IObservable<PointerEventData> OnPointerEnterAsObservable(this Component component)
        {
            var trigger = component.GetComponent<ObservablePointerEnterTrigger>() ??
                          component.gameObject.AddComponent<ObservablePointerEnterTrigger>();
            return trigger.OnPointerEnterAsObservable();
        }
    }
}
