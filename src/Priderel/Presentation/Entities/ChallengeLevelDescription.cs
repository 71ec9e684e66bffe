using Priderel.Presentation.Enums;

namespace Priderel.Presentation.Entities
{
    /// <summary>
    /// How a challenge whose chance of success lies from MinChance to MaxChance (both included)
    /// is described.
    /// </summary>
    public class ChallengeLevelDescription
    {
        public ChallengeLevelDescription(int minChance, int maxChance, ChallengeGroup group, string name, string description)
        {
            MinChance = minChance;
            MaxChance = maxChance;
            Group = group;
            Name = name;
            Description = description;
        }

        public int MinChance { get; }
        public int MaxChance { get; }
        public ChallengeGroup Group { get; }
        public string Name { get; }
        public string Description { get; }
    }
}
