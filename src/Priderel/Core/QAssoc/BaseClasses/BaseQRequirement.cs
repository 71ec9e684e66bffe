using Priderel.Core.Interfaces;
using Priderel.Core.QAssoc.Interfaces;

namespace Priderel.Core.QAssoc.BaseClasses
{
    /// <summary>
    /// A quality's level must lie within MinLevel and MaxLevel; a missing bound is open.
    /// </summary>
    public class BaseQRequirement : IQAssoc
    {
        public Quality AssociatedQuality { get; set; }
        public int? MinLevel { get; set; }
        public int? MaxLevel { get; set; }

        public int? GetMinLevelForQualityPossessor(IPossessesQualities possessor)
        {
            return MinLevel;
        }

        public int? GetMaxLevelForQualityPossessor(IPossessesQualities possessor)
        {
            return MaxLevel;
        }
    }
}
