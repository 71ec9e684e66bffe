using Skyless.Assets.Code.Skyless.Audio.Services;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Audio.Interfaces
{
    public interface ISFXService
    {
        /// <summary>The game's named sound effects.</summary>
        SFXList SFXList { get; }

        void Play(AudioClip clip);

        /// <summary>An interface selection sound; unless interrupting, one already playing is left to finish instead.</summary>
        void PlaySelectSfx(AudioClip clip, bool interrupt);

        /// <summary>Fades the atmosphere out over the seconds given.</summary>
        void StopAtmosphere(float fadeTime);

        /// <summary>Starts or stops the loop heard in a zone of horror.</summary>
        void SetTerrorLoop(bool on);

        /// <summary>Starts or stops the loop heard in a zone of wonder.</summary>
        void SetWonderLoop(bool on);

        /// <summary>Readies the service; the view holds all it needs.</summary>
        void Init();

        /// <summary>Loops the atmosphere clip at the volume (linear).</summary>
        void SetAtmosphere(AudioClip clip, float volume);

        /// <summary>The volume (linear) of the effects.</summary>
        void SetVolume(float volume);
    }
}
