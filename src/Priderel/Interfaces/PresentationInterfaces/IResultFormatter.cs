using Priderel.Core.Result.DifficultyMessages;

namespace Priderel.Interfaces.PresentationInterfaces
{
    /// <summary>
    /// Turns result messages into presentations in the game's own wording.
    /// </summary>
    public interface IResultFormatter
    {
        IResultPresentation FormatDifficultyRoll(DifficultyRollMessage message);
    }
}
