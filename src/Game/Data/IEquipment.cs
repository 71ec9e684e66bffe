using Priderel.Core.QAssoc.Interfaces;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Data
{
    /// <summary>
    /// A piece of ship's equipment: the quality it is, what it needs, and its object.
    /// </summary>
    public interface IEquipment : IQAssoc, IRequiresQualities
    {
        int EquipmentTier { get; }
        GameObject GameObject { get; }
    }
}
