using Priderel.Core.QAssoc.Interfaces;

namespace Priderel.Core.QAssoc.BaseClasses
{
    /// <summary>
    /// A change to a quality: Level changes it by that amount, SetToExactly sets it to that level.
    /// </summary>
    public class BaseQEffect : IQAssoc
    {
        public Quality AssociatedQuality { get; set; }
        public int? Level { get; set; }
        public int? SetToExactly { get; set; }
    }
}
