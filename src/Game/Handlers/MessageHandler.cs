/*
 * Adds a trigger circle of the given radius and runs a callback the first time an object tagged as
 * the player enters it; the flag then makes it ignore later entries. Init must run first, because
 * the callback is invoked without a null check.
 */
using System;
using Skyless.Assets.Code.Skyless.Game.Helpers;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Handlers
{
    public class MessageHandler : MonoBehaviour
    {
        private Action _onEnter;
        private bool _displayed;
        
        public MessageHandler()
        {

        }

        public void Init(float radius, Action onEnter)
        {
            var collider = gameObject.AddComponent<CircleCollider2D>();
            collider.isTrigger = true;
            collider.radius = radius;
            _onEnter = onEnter;
        }

        public virtual void OnTriggerEnter2D(Collider2D other)
        {
            if (_displayed)
                return;

            if (other.HasTag(TagName.Player))
            {
                _onEnter();
                _displayed = true;
            }
        }
    }
}
