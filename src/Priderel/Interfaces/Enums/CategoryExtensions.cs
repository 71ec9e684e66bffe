namespace Priderel.Interfaces.Enums
{
    public static class CategoryExtensions
    {
        /// <summary>
        /// True for the categories of things that are fitted into the ship's slots.
        /// </summary>
        public static bool IsEquipmentCategory(this Category category)
        {
            switch (category)
            {
                case Category.LargeWeapon:
                case Category.SmallWeapon:
                case Category.Auxiliary:
                case Category.Bridge:
                case Category.Plating:
                case Category.Scout:
                case Category.Engine:
                    return true;
                default:
                    return false;
            }
        }
    }
}
