using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts;

namespace Skyless.Assets.Code.Skyless.UI.Interfaces
{
    /// <summary>
    /// The chart: the map of the landmarks the captain has come across.
    /// </summary>
    public interface IChartController
    {
        /// <summary>Charts the landmarks of the scene, each with its icon unless one was set for it.</summary>
        void Initialise();

        /// <summary>Shows the landmark on the chart with this icon instead of its own.</summary>
        void OverrideChartIcon(LandmarkBehaviour landmark, eIconType iconType);
    }
}
