/*
 * Setup hides the text and arms two countdowns; Update first runs down the delay, then shows the
 * text and runs down Lifetime, destroying the whole object at zero. Without Setup, both countdowns
 * start at zero, so the object is destroyed on its first frame.
 */
using Priderel.Core;
using UnityEngine;
using UnityEngine.UI;

namespace Skyless.Assets.Code.Skyless.Game.Messages
{
    /// <summary>
    /// A change to a quality shown beside the ship, after a delay of whole seconds, then gone.
    /// </summary>
    public class QualityNotification : MonoBehaviour
    {
        public Text Text;
        public float Lifetime = 2f;

        private float _delayLeft;
        private float _timeLeft;

        public void Setup(Quality quality, int amount, int delay)
        {
            // Only non-negative amounts get a "+": 3 gives "Name +3", 0 gives "Name +0", and -2
            // keeps its own minus as "Name -2".
            Text.text = $"{quality.Name} {(amount >= 0 ? "+" : "")}{amount}";
            Text.gameObject.SetActive(false);
            _delayLeft = delay;
            _timeLeft = Lifetime;
        }

        private void Update()
        {
            // The text stays hidden until the delay has run out.
            if (_delayLeft > 0f)
            {
                _delayLeft -= Time.deltaTime;
                return;
            }
            Text.gameObject.SetActive(true);
            _timeLeft -= Time.deltaTime;
            if (_timeLeft <= 0f)
                Destroy(gameObject);
        }
    }
}
