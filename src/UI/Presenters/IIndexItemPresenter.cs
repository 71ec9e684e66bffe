using UniRx;
using UnityEngine.UI;

namespace Skyless.Assets.Code.Skyless.UI.Presenters
{
    /// <summary>
    /// Contract for one entry in an index: its button and click stream, story flag, order, text and
    /// hidden state.
    /// </summary>
    public interface IIndexItemPresenter
    {
        Button Button { get; set; }
        IObservable<Unit> WhenClicked { get; }
        bool StoryBtn { get; set; }
        int Order { get; set; }
        string Text { get; set; }
        bool Hidden { get; set; }
    }
}
