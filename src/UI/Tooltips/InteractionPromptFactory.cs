/*
 * Creates interaction prompt presenters: each Create loads the prompt prefab from Resources and
 * has the Zenject container instantiate it under the given parent, filling its injected fields.
 */
using Skyless.Assets.Code.Skyless.UI.Presenters.Generic;
using UnityEngine;
using Zenject;

namespace Skyless.Assets.Code.Skyless.UI.Tooltips
{
    public class InteractionPromptFactory : Factory<InteractionPromptPresenter>
    {
        private readonly DiContainer _diContainer;
        private const string _prefabPath = "Prefabs/UI/Views/Generic/InteractionPrompt";
        

        public InteractionPromptFactory( DiContainer diContainer)
        {
            _diContainer = diContainer;
        }

        public InteractionPromptPresenter Create(RectTransform parent)
        {
            // The prefab is loaded on every call; nothing is cached.
            var prefab = Resources.Load<InteractionPromptPresenter>(_prefabPath);
            return _diContainer.InstantiatePrefabForComponent<InteractionPromptPresenter>(prefab, parent);
        }
    }
}
