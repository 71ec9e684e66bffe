using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts
{
    /// <summary>
    /// A scene's own sky, hidden until the scene sets it up.
    /// </summary>
    public class SkyboxSceneBehaviour : MonoBehaviour
    {
        public GameObject Sky;

        public void Setup()
        {
            Sky.SetActive(true);
        }
    }
}
