/*
 * Contract for a titled menu whose buttons are made under ButtonContainer, and which can be
 * destroyed or disposed.
 */
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.UI.Presenters.Generic
{
    public interface IGenericMenu
    {
        Transform Trans { get; }
        Transform ButtonContainer { get; }
        void Init(string title, bool showTitle);
        void Destroy();
        void Dispose();
    }
}
