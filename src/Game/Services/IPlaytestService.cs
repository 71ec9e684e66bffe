using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// Playing one scene on its own from the editor, with a temporary captain.
    /// </summary>
    public interface IPlaytestService
    {
        /// <summary>True in the editor when the game was not entered through its own start.</summary>
        bool Playtesting();

        void InitialisePlaytesting(SceneBehaviour currentScene);

        void SetAmbientColour();
    }
}
