namespace Skyless.Assets.Code.Skyless.UI.BaseClasses
{
    /// <summary>
    /// The panel stacks of the interface, one on top of the other.
    /// </summary>
    public enum PanelOrder
    {
        MainPanel,
        SidePanel
    }
}
