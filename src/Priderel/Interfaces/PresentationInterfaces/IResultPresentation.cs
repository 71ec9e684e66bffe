namespace Priderel.Interfaces.PresentationInterfaces
{
    /// <summary>
    /// A result ready to show: its picture and its text.
    /// </summary>
    public interface IResultPresentation
    {
        string Image { get; }
        string Text { get; }
    }
}
