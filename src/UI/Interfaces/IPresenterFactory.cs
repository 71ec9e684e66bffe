using UnityEngine;

namespace Skyless.Assets.Code.Skyless.UI.Interfaces
{
    /// <summary>
    /// Makes a presenter's view under a parent.
    /// </summary>
    public interface IPresenterFactory<T>
    {
        T Create(Transform parent);

        /// <summary>The name given names the view's object; an empty one keeps the prefab's.</summary>
        T Create(Transform parent, string name);
    }
}
