/*
 * Creates views by finding the one concrete Presenter class that implements T and reading its
 * PrefabPath without running a constructor. It then loads that prefab from Resources and
 * instantiates it through the Zenject container, so the presenter's injections are filled. The
 * reflection lookup runs again on every Create.
 */
using System;
using System.Linq;
using System.Runtime.CompilerServices;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using UnityEngine;
using Zenject;

namespace Skyless.Assets.Code.Skyless.UI.BaseClasses
{
    /// <summary>
    /// Makes the view of the presenter class that implements T from its PrefabPath, through the
    /// container so that the presenter's injections are filled.
    /// </summary>
    public class PresenterFactory<T> : IPresenterFactory<T>
    {
        private readonly DiContainer _container;

        public PresenterFactory(DiContainer container)
        {
            _container = container;
        }

        private static string PrefabPath()
        {
            // Single throws unless exactly one concrete Presenter in this assembly implements T.
            var presenterType = typeof(Presenter).Assembly.GetTypes()
                .Single(t => !t.IsAbstract && typeof(Presenter).IsAssignableFrom(t) && typeof(T).IsAssignableFrom(t));
            // GetUninitializedObject skips constructors and field initialisers, so PrefabPath must
            // not depend on instance state.
            return ((Presenter)RuntimeHelpers.GetUninitializedObject(presenterType)).PrefabPath;
        }

        public T Create(Transform parent)
        {
            return Create(parent, string.Empty);
        }

        public T Create(Transform parent, string name)
        {
            var path = PrefabPath();
            var prefab = Resources.Load<GameObject>(path) ?? throw new InvalidOperationException($"No view at '{path}'.");
            var presenter = _container.InstantiatePrefabForComponent<T>(prefab, parent);
            // The cast relies on the created presenter being a Component.
            if (!string.IsNullOrEmpty(name))
                ((Component)(object)presenter).gameObject.name = name;
            return presenter;
        }
    }
}
