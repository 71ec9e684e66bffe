using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Art.Animations.Agent_Scripts
{
    /// <summary>
    /// Slides the ship's sprite layers sideways by an offset, each deeper layer (later in the list)
    /// Spacing further, so the ship seems to bank as it turns and thrusts.
    /// </summary>
    public class ShipParallax : MonoBehaviour
    {
        public Transform[] Layers;
        public float Spacing = 0.02f;

        private Vector3[] _restPositions;

        private void Awake()
        {
            _restPositions = new Vector3[Layers.Length];
            for (int i = 0; i < Layers.Length; i++)
                _restPositions[i] = Layers[i].localPosition;
        }

        public void SetOffset(float offset)
        {
            for (int i = 0; i < Layers.Length; i++)
                Layers[i].localPosition = _restPositions[i] + new Vector3(offset * Spacing * (i + 1), 0f);
        }
    }
}
