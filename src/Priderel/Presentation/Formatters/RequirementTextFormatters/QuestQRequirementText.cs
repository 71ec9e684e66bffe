/*
 * Builds requirement sentences about a quest's stage, each ending with the current stage in [em]
 * markup. For example, minLevel 3 and currentLevel 1 give "... must have reached stage 3 [em](now
 * at stage 1)[/em]".
 */
using Priderel.Core;

namespace Priderel.Presentation.Formatters.RequirementTextFormatters
{
    /// <summary>
    /// Tooltip text for a requirement on the stage (level) of a quest, in formatting tokens.
    /// </summary>
    public static class QuestQRequirementText
    {
        public static string DescribeMin(Quality quest, int minLevel, int currentLevel)
        {
            return $"[q-name]{quest.Name}[/q-name] must have reached stage {minLevel}{Now(currentLevel)}";
        }

        public static string DescribeMax(Quality quest, int maxLevel, int currentLevel)
        {
            return $"[q-name]{quest.Name}[/q-name] must not be past stage {maxLevel}{Now(currentLevel)}";
        }

        public static string DesribeMinAndMax(Quality quest, int minLevel, int maxLevel, int currentLevel)
        {
            return $"[q-name]{quest.Name}[/q-name] must be at stage {minLevel} to {maxLevel}{Now(currentLevel)}";
        }

        /// <summary>
        /// Internal so that ObjectiveQRequirementText can share the suffix. It starts with a space
        /// so that it follows the stage number.
        /// </summary>
        internal static string Now(int currentLevel)
        {
            return $" [em](now at stage {currentLevel})[/em]";
        }
    }
}
