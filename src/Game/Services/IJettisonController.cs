namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// The jettison window, for throwing cargo overboard.
    /// </summary>
    public interface IJettisonController
    {
        /// <summary>Closes the window because equipment has been lost to mechanical problems.</summary>
        void CloseForMechanicalProblems();
    }
}
