using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game
{
    /// <summary>
    /// Marks the child at the visual centre of an actor, where homing weapons aim.
    /// </summary>
    public class ActorCentrePoint : MonoBehaviour
    {
    }
}
