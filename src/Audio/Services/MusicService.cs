using Skyless.Assets.Code.Skyless.Audio.Interfaces;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Audio.Services
{
    /// <summary>
    /// Plays the game's music on its source.
    /// </summary>
    public class MusicService : MonoBehaviour, IMusicService
    {
        public AudioSource Source;

        public void StopMusic(float fadeTime)
        {
            AudioFade.Out(Source, fadeTime);
        }
    }
}
