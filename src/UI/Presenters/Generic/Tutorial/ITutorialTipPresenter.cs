/*
 * Contract for one tip in the tutorial popup: its transform and its header and body texts.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Skyless.Assets.Code.Skyless.UI.Presenters.Generic.Tutorial
{
    public interface ITutorialTipPresenter
    {
        Transform Trans { get; }
        Text Header { get; }
        Text Body { get; }
    }
}
