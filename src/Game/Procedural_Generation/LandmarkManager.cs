using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation
{
    /// <summary>
    /// The scene object that looks after a region's decorative landmarks.
    /// </summary>
    public class LandmarkManager : MonoBehaviour
    {
    }
}
