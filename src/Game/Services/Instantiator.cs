/*
 * Creates prefab copies through the Zenject container, so the copy's injected members are filled,
 * and returns the copy's component of type T.
 */
using UnityEngine;
using Zenject;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public class Instantiator : IInstantiator
    {
        private readonly DiContainer _container;

        public Instantiator(DiContainer container)
        {
            _container = container;
        }

        public T Instantiate<T>(Transform parent, GameObject prefab)
        {
            return _container.InstantiatePrefabForComponent<T>(prefab, parent);
        }
    }
}
