/*
 * Contract for a menu button: its transform, the button itself, its label text, and a stream of
 * its clicks.
 */
using UniRx;
using UnityEngine;
using UnityEngine.UI;

namespace Skyless.Assets.Code.Skyless.UI.Presenters.TitleScreen
{
    public interface IMenuButtonPresenter
    {
        Transform Trans { get; }
        Button Button { get; }
        string ButtonText { get; set; }
        IObservable<Unit> WhenClickButton { get; }
    }
}
