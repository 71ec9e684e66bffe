/*
 * Exposes Unity's frame time and fixed physics step through an interface, reading the engine's
 * Time values afresh on each call.
 */
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    public class UnityTime : IUnityTime
    {
        public float DeltaTime()
        {
            return Time.deltaTime;
        }

        public float FixedDeltaTime()
        {
            return Time.fixedDeltaTime;
        }
    }
}
