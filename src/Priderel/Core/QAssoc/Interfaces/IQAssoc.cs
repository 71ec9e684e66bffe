namespace Priderel.Core.QAssoc.Interfaces
{
    /// <summary>
    /// Something tied to one quality.
    /// </summary>
    public interface IQAssoc
    {
        Quality AssociatedQuality { get; }
    }
}
