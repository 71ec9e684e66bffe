/*
 * Difficulty groups that a challenge band belongs to; None is the default value.
 */
namespace Priderel.Presentation.Enums
{
    public enum ChallengeGroup
    {
        None,
        easy,
        medium,
        hard
    }
}
