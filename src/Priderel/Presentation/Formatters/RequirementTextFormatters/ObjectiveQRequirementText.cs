/*
 * Builds requirement sentences about an objective's stage within a quest, naming it as "objective
 * of quest". It reuses QuestQRequirementText.Now, so both kinds of text show the current stage the
 * same way. The output still holds [q-name] and [em] markup for a formatter's tokens to replace.
 */
using Priderel.Core;

namespace Priderel.Presentation.Formatters.RequirementTextFormatters
{
    /// <summary>
    /// Tooltip text for a requirement on the stage (level) of an objective of a quest, in
    /// formatting tokens.
    /// </summary>
    public static class ObjectiveQRequirementText
    {
        public static string DescribeMin(Quality objective, Quality quest, int minLevel, int currentLevel)
        {
            return $"{Of(objective, quest)} must have reached stage {minLevel}{QuestQRequirementText.Now(currentLevel)}";
        }

        public static string DescribeMax(Quality objective, Quality quest, int maxLevel, int currentLevel)
        {
            return $"{Of(objective, quest)} must not be past stage {maxLevel}{QuestQRequirementText.Now(currentLevel)}";
        }

        public static string DesribeMinAndMax(Quality objective, Quality quest, int minLevel, int maxLevel, int currentLevel)
        {
            return $"{Of(objective, quest)} must be at stage {minLevel} to {maxLevel}{QuestQRequirementText.Now(currentLevel)}";
        }

        private static string Of(Quality objective, Quality quest)
        {
            return $"[q-name]{objective.Name}[/q-name] of [q-name]{quest.Name}[/q-name]";
        }
    }
}
