using System;

namespace Skyless.Assets.Code.Skyless.UI.Presenters
{
    /// <summary>
    /// Contract for a notifier that shows a count and has a click action and a disabled state.
    /// </summary>
    public interface INotifierPresenter
    {
        void UpdateNumber(int count);
        void SetOnClick(Action action);
        bool Disabled { get; set; }
    }
}
