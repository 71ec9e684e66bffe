using DG.Tweening;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Audio.Services
{
    public static class AudioFade
    {
        /// <summary>Turns the source down to silence over the seconds given, whatever the time scale, then stops it.</summary>
        public static void Out(AudioSource source, float fadeTime)
        {
            var volume = source.volume;
            DOTween.To(() => source.volume, v => source.volume = v, 0f, fadeTime)
                .SetUpdate(UpdateType.Normal, true)
                .OnComplete(() =>
                {
                    source.Stop();
                    source.volume = volume;
                });
        }
    }
}
