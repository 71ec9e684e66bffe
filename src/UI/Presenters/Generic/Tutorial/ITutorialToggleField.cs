/*
 * Empty interface, so implementing it requires no members.
 */
namespace Skyless.Assets.Code.Skyless.UI.Presenters.Generic.Tutorial
{
    public interface ITutorialToggleField
    {
    }
}
