namespace Skyless.Assets.Code.Skyless.Audio.Monobehaviors
{
    /// <summary>
    /// The looping sound of a ship's engine or state, as the ship's audio manager names it; it
    /// loops as AudioLooper does.
    /// </summary>
    public class AudioLoop : AudioLooper
    {
    }
}
