using System.Collections.Generic;
using System.Linq;
using Priderel.Core.Interfaces;
using Priderel.Core.QAssoc.BaseClasses;

namespace Priderel.Core.QAssocExtensions
{
    public static class RequirementExtensions
    {
        /// <summary>
        /// True when the possessor's effective level of each required quality lies within that
        /// requirement's bounds.
        /// </summary>
        public static bool OpenFor(this IEnumerable<BaseQRequirement> requirements, IPossessesQualities possessor)
        {
            return requirements.All(r =>
            {
                var level = possessor.GetEffectiveQualityLevel(r.AssociatedQuality);
                var min = r.GetMinLevelForQualityPossessor(possessor);
                var max = r.GetMaxLevelForQualityPossessor(possessor);
                return (min == null || level >= min) && (max == null || level <= max);
            });
        }
    }
}
