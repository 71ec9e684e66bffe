using Skyless.Assets.Code.Skyless.Audio.Services;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.UI
{
    /// <summary>
    /// The sound effects service of the scene, for views that play sounds themselves.
    /// </summary>
    public static class AudioManager
    {
        public static SFXList SFXList => SFXService.Instance.SFXList;

        public static void Play(AudioClip clip)
        {
            SFXService.Instance.Play(clip);
        }
    }
}
