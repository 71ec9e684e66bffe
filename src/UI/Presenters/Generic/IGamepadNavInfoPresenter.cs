using UnityEngine;

namespace Skyless.Assets.Code.Skyless.UI.Presenters.Generic
{
    public interface IGamepadNavInfoPresenter
    {
        Transform Trans { get; }

        /// <summary>Which hints show: select, back, navigate, scroll, switch tab, page, zoom and close.</summary>
        void Init(bool select, bool back, bool navigate, bool scroll, bool switchTab, bool page, bool zoom, bool close);
    }
}
