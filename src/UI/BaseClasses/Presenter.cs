using UnityEngine;

namespace Skyless.Assets.Code.Skyless.UI.BaseClasses
{
    /// <summary>
    /// The script of a view: it is made from the prefab at PrefabPath.
    /// </summary>
    public abstract class Presenter : MonoBehaviour
    {
        public abstract string PrefabPath { get; }

        public Transform Trans => transform;

        /// <summary>Removes the view.</summary>
        public virtual void Dispose()
        {
            Destroy(gameObject);
        }

        public void Destroy()
        {
            Destroy(gameObject);
        }

        public void SetActive(bool active)
        {
            gameObject.SetActive(active);
        }

        public bool GetActive()
        {
            return gameObject.activeSelf;
        }
    }
}
