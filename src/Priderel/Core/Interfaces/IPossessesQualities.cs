namespace Priderel.Core.Interfaces
{
    public interface IPossessesQualities
    {
        /// <summary>
        /// The level possessed with every modifier applied; 0 when the quality is not possessed.
        /// </summary>
        int GetEffectiveQualityLevel(Quality quality);
    }
}
