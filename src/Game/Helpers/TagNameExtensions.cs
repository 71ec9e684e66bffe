/*
 * Checks a component's object tag against a TagName member, using the member's name as the tag.
 */
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Helpers
{
    public static class TagNameExtensions
    {
        public static bool HasTag(this Component component, TagName tag)
        {
            return component.CompareTag(tag.ToString());
        }
    }
}
