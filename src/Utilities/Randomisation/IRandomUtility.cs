using System.Collections.Generic;

namespace Skyless.Assets.Code.Skyless.Utilities.Randomisation
{
    public interface IRandomUtility
    {
        /// <summary>A whole number from 0 up to, but not including, max.</summary>
        int RandomInt(int max);

        /// <summary>One of the items, each as likely as its weight.</summary>
        T GetByRandomWeighted<T>(IEnumerable<IWeighted<T>> items);
    }
}
