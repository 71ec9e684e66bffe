/*
 * A difficulty roll outcome that reports failure, carrying the quality and chance it is given.
 */
namespace Priderel.Core.Result.DifficultyMessages
{
    public class DifficultyRollFailureMessage : DifficultyRollMessage
    {
        public DifficultyRollFailureMessage(Quality quality, int chance) : base(quality, chance)
        {
        }

        public override bool Succeeded => false;
    }
}
