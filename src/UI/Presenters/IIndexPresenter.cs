using System;

namespace Skyless.Assets.Code.Skyless.UI.Presenters
{
    /// <summary>
    /// Contract for an index list: a title, a height, and items added with order, text, action and
    /// hidden flag.
    /// </summary>
    public interface IIndexPresenter
    {
        int Height { get; set; }
        void SetTitle(string title);
        IIndexItemPresenter AddItem(int order, string text, Action action, bool hidden);
        void Dispose();
    }
}
