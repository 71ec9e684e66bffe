namespace Skyless.Assets.Code.Skyless.Audio.Interfaces
{
    public interface IMusicService
    {
        /// <summary>Fades the music out over the seconds given.</summary>
        void StopMusic(float fadeTime);

        /// <summary>Starts the wait before the music plays again from nothing.</summary>
        void ResetTimer();

        /// <summary>The music's volume (linear).</summary>
        void SetVolume(float volume);

        /// <summary>Whether a track starts again as soon as it ends.</summary>
        void ToggleLoop(bool loop);
    }
}
