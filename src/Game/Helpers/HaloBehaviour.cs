using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Helpers
{
    /// <summary>
    /// A halo of light in the world; LightFlicker makes ship headlights flicker inside it.
    /// </summary>
    public class HaloBehaviour : MonoBehaviour
    {
        public bool LightFlicker;
    }
}
