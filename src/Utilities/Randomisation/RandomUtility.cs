/*
 * Random draws use Unity's generator; the weighted draw rolls below the total weight and walks the
 * items, subtracting each weight in turn.
 */
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Utilities.Randomisation
{
    public class RandomUtility : IRandomUtility
    {
        public int RandomInt(int max)
        {
            return Random.Range(0, max);
        }

        public T GetByRandomWeighted<T>(IEnumerable<IWeighted<T>> items)
        {
            var list = items.ToList();
            var roll = RandomInt(list.Sum(i => i.Weight));
            foreach (var item in list)
            {
                roll -= item.Weight;
                // With weights 1, 3 and 6, a roll of 0 picks the first item, 1 to 3 the second,
                // and 4 to 9 the third.
                if (roll < 0)
                    return item.Item;
            }
            return list.Last().Item;
        }
    }
}
