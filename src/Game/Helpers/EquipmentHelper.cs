using Priderel.Interfaces.Enums;
using Skyless.Assets.Code.Skyless.Game.Data;

namespace Skyless.Assets.Code.Skyless.Game.Helpers
{
    public static class EquipmentHelper
    {
        /// <summary>True for the slots that hold the ship's guns.</summary>
        public static bool IsForWeapon(Slot slot)
        {
            return slot.Category == Category.LargeWeapon || slot.Category == Category.SmallWeapon;
        }
    }
}
