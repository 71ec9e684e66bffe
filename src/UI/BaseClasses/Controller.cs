using Skyless.Assets.Code.Skyless.UI.Interfaces;
using Zenject;

namespace Skyless.Assets.Code.Skyless.UI.BaseClasses
{
    /// <summary>
    /// Drives a part of the interface, making its presenters under the director's roots.
    /// </summary>
    public abstract class Controller
    {
        [Inject]
        protected IUIDirector Director { get; set; }
    }
}
