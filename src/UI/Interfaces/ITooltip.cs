namespace Skyless.Assets.Code.Skyless.UI.Interfaces
{
    public interface ITooltip
    {
        /// <summary>Makes the tooltip's view, which bound objects show when the pointer is over them.</summary>
        void Init();
    }
}
