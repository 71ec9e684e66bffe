namespace Skyless.Assets.Code.Skyless.Utilities.Randomisation
{
    /// <summary>
    /// An item that is drawn in proportion to its weight.
    /// </summary>
    public interface IWeighted<out T>
    {
        int Weight { get; }
        T Item { get; }
    }
}
