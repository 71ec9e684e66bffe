/*
 * Where docking stands: not docked, docking, docked, or leaving again.
 */
namespace Skyless.Assets.Code.Skyless.Game.Enums
{
    public enum DockingState
    {
        Undocked,
        Docking,
        Docked,
        Undocking
    }
}
