using System;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Config
{
    /// <summary>
    /// A position that settings can hold (its coordinates are properties) and that stands in for a
    /// Vector3.
    /// </summary>
    [Serializable]
    public struct BetterVector3
    {
        public float X { get; set; }
        public float Y { get; set; }
        public float Z { get; set; }

        public static implicit operator Vector3(BetterVector3 v) => new Vector3(v.X, v.Y, v.Z);
    }
}
