namespace Priderel.Interfaces.Enums
{
    /// <summary>
    /// What kind of thing a quality is; the equipment categories match the ship's slots.
    /// </summary>
    public enum Category
    {
        BasicAbility,
        MajorLateral,
        Menace,
        Dreams,
        Quirk,
        Contacts,
        Acquaintance,
        Story,
        Circumstance,
        Quest,
        Objective,
        Companion,
        LargeWeapon,
        SmallWeapon,
        Auxiliary,
        Bridge,
        Plating,
        Scout,
        Engine
    }
}
