namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts
{
    /// <summary>
    /// The icons the chart can show for a landmark.
    /// </summary>
    public enum eIconType
    {
        None,
        Port,
        Discovery,
        Gate,
        Danger
    }
}
