using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public interface IInstantiator
    {
        /// <summary>A copy of the prefab under the parent, its injections filled; the component T of it.</summary>
        T Instantiate<T>(Transform parent, GameObject prefab);
    }
}
