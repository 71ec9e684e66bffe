using Priderel.Interfaces.PresentationInterfaces;
using Priderel.Interfaces.ResultInterfaces;

namespace Priderel.Core.Result.DifficultyMessages
{
    /// <summary>
    /// The outcome of a challenge on a quality taken at a chance of success from 0 to 100.
    /// </summary>
    public abstract class DifficultyRollMessage : ICoreMessage
    {
        protected DifficultyRollMessage(Quality quality, int chance)
        {
            Quality = quality;
            Chance = chance;
        }

        public Quality Quality { get; }
        public int Chance { get; }
        public abstract bool Succeeded { get; }

        public IResultPresentation GetPresentation(IResultFormatter formatter)
        {
            return formatter.FormatDifficultyRoll(this);
        }
    }
}
