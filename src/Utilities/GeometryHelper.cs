using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Utilities
{
    public static class GeometryHelper
    {
        /// <summary>
        /// The direction of position seen from origin, in degrees from 0 to 360: 0 along +x, rising
        /// counter-clockwise (90 along +y).
        /// </summary>
        public static float CalculateAngleFromOrigin(Vector2 position, Vector2 origin)
        {
            var offset = position - origin;
            var deg = Mathf.Atan2(offset.y, offset.x) * Mathf.Rad2Deg;
            return deg < 0f ? deg + 360f : deg;
        }
    }
}
