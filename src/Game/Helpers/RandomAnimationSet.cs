using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Helpers
{
    /// <summary>
    /// While Enabled, plays one of its animation states at random, then another after a random
    /// delay between MinDelay and MaxDelay seconds.
    /// </summary>
    public class RandomAnimationSet : MonoBehaviour
    {
        public Animator Animator;
        public string[] States;
        public float MinDelay = 0.5f;
        public float MaxDelay = 2f;
        public bool Enabled;

        private float _timeToNext;

        private void Update()
        {
            if (!Enabled || States == null || States.Length == 0)
            {
                _timeToNext = 0f;
                return;
            }

            _timeToNext -= Time.deltaTime;
            if (_timeToNext > 0f)
                return;

            Animator.Play(States[Random.Range(0, States.Length)]);
            _timeToNext = Random.Range(MinDelay, MaxDelay);
        }
    }
}
