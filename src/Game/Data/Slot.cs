using Priderel.Interfaces.Enums;

namespace Skyless.Assets.Code.Skyless.Game.Data
{
    /// <summary>
    /// A place on the ship for one item of equipment of its category. A slot the locomotive does
    /// not provide is kept but inactive.
    /// </summary>
    public class Slot
    {
        public Category Category;
        public SlotType Type;
        public bool Active = true;
        public IEquipment EquippedItem;
    }
}
