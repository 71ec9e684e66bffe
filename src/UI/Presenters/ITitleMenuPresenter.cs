using UnityEngine;

namespace Skyless.Assets.Code.Skyless.UI.Presenters
{
    /// <summary>
    /// Contract for the title menu: its button container, its initialisation, and the setup of its
    /// first item.
    /// </summary>
    public interface ITitleMenuPresenter
    {
        GameObject ButtonContainerObject { get; }
        void Initialise();
        void SetupFirstMenuItem(GameObject item);
    }
}
