/*
 * Whether a slot is a primary or a secondary one.
 */
namespace Skyless.Assets.Code.Skyless.Game.Data
{
    public enum SlotType
    {
        Primary,
        Secondary
    }
}
