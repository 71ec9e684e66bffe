/*
 * Forwards 2D trigger enter and exit events to another handler's virtual methods, so a subclass
 * can react to triggers raised on a different object. With no parent set, the events are dropped.
 */
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Handlers
{
    public class CollisionHandler : MonoBehaviour
    {
        public CollisionHandler parentScript;



        public virtual void CollisionEnter(Collider2D other)
        {
        }

        public virtual void CollisionExit(Collider2D other)
        {
        }

        private void OnTriggerEnter2D(Collider2D other)
        {
            if (parentScript == null)
            {
                return;
            }

            parentScript.CollisionEnter(other);
        }

        private void OnTriggerExit2D(Collider2D other)
        {
            if (parentScript == null)
            {
                return;
            }

            parentScript.CollisionExit(other);
        }
    }
}
