using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts
{
    /// <summary>
    /// A landmark in a scene, shown on the chart with its icon.
    /// </summary>
    public class LandmarkBehaviour : MonoBehaviour
    {
        public eIconType IconType;
    }
}
