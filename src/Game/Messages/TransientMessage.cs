using UnityEngine;
using UnityEngine.UI;

namespace Skyless.Assets.Code.Skyless.Game.Messages
{
    /// <summary>
    /// A message on screen that goes away by itself after a few seconds.
    /// </summary>
    public class TransientMessage : MonoBehaviour
    {
        public Text Text;
        public Text Date;
        public float Lifetime = 5f;

        private float _timeLeft;

        public void Show(string text, string date)
        {
            Text.text = text;
            Date.text = date;
            Date.gameObject.SetActive(date != null);
            _timeLeft = Lifetime;
            gameObject.SetActive(true);
        }

        private void Update()
        {
            _timeLeft -= Time.deltaTime;
            if (_timeLeft <= 0f)
                gameObject.SetActive(false);
        }
    }
}
