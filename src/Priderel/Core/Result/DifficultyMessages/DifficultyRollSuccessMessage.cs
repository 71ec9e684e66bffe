/*
 * A difficulty roll outcome that reports success, carrying the quality and chance it is given.
 */
namespace Priderel.Core.Result.DifficultyMessages
{
    public class DifficultyRollSuccessMessage : DifficultyRollMessage
    {
        public DifficultyRollSuccessMessage(Quality quality, int chance) : base(quality, chance)
        {
        }

        public override bool Succeeded => true;
    }
}
