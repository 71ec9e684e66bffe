/*
 * Gives the known equipment, and finds a piece by the quality it is.
 */
using System.Collections.Generic;

namespace Skyless.Assets.Code.Skyless.Game.Data
{
    public interface IEquipmentLibrary
    {
        IEnumerable<IEquipment> Equipment { get; }
        IEquipment GetByQualityId(int qualityId);
    }
}
