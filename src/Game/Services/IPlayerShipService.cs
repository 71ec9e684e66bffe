using Priderel.Interfaces.Enums;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// What each locomotive offers.
    /// </summary>
    public interface IPlayerShipService
    {
        /// <summary>The number of slots of a category that the locomotive (by its quality id) has.</summary>
        int ReturnSlotCategoryCount(int locomotiveQualityId, Category category);
    }
}
