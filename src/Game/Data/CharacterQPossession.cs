using Priderel.Core;

namespace Skyless.Assets.Code.Skyless.Game.Data
{
    /// <summary>
    /// A quality a character possesses: the level it holds and the level that counts once its
    /// equipment's enhancements are added.
    /// </summary>
    public class CharacterQPossession
    {
        public CharacterQPossession(Quality quality)
        {
            Quality = quality;
        }

        public Quality Quality { get; }
        public int QualityId => Quality.Id;
        public int Level { get; set; }
        public int EffectiveLevel { get; set; }
    }
}
