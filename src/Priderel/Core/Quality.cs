using System.Collections.Generic;
using Priderel.Interfaces.Enums;

namespace Priderel.Core
{
    /// <summary>
    /// A quality that a character can possess at a level: a stat, an item, a quest stage. Two
    /// qualities are the same quality when their ids match.
    /// </summary>
    public class Quality
    {
        public int Id { get; set; }
        public string Name { get; set; }
        public Category Category { get; set; }
        public Quality ParentQuality { get; set; }
        public string Image { get; set; }

        /// <summary>The text shown for a level, keyed by the level it describes.</summary>
        public Dictionary<int, string> LevelDescriptions { get; set; } = new Dictionary<int, string>();

        /// <summary>What fitting this quality (as equipment) adds to other qualities: id to amount.</summary>
        public Dictionary<int, int> Enhancements { get; set; } = new Dictionary<int, int>();

        /// <summary>
        /// Null when the level has no description.
        /// </summary>
        public string GetDescriptionForLevel(int level)
        {
            return LevelDescriptions.TryGetValue(level, out var description) ? description : null;
        }

        public override bool Equals(object obj)
        {
            return obj is Quality other && other.Id == Id;
        }

        public override int GetHashCode()
        {
            return Id;
        }
    }
}
