/*
 * Contract for fixed sprites, each looked up by its own property, such as Iron, Hearts or Bank.
 */
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.UI.Providers
{
    public interface IWellKnownSpriteProvider
    {
        Sprite Iron { get; }
        Sprite Mirrors { get; }
        Sprite Veils { get; }
        Sprite Hearts { get; }
        Sprite Sovcereigns { get; }
        Sprite Bank { get; }
    }
}
