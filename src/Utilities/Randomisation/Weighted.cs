/*
 * Fixed pair of a weight and the item it stands for, set once through the constructor.
 */
namespace Skyless.Assets.Code.Skyless.Utilities.Randomisation
{
    public class Weighted<T> : IWeighted<T>
    {
        public Weighted(int weight, T item)
        {
            Weight = weight;
            Item = item;
        }

        public int Weight { get; }
        public T Item { get; }
    }
}
