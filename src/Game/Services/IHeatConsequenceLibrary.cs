namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// The faults that heat can bring on.
    /// </summary>
    public interface IHeatConsequenceLibrary
    {
    }
}
