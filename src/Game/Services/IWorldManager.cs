namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// The world around the captain.
    /// </summary>
    public interface IWorldManager
    {
        /// <summary>Places the scenes of the captain's current region.</summary>
        void Initialise(bool enteringTutorial);
    }
}
