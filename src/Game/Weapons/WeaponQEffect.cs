using System;
using System.Collections.Generic;
using Skyless.Assets.Code.Skyless.Game.Data;

namespace Skyless.Assets.Code.Skyless.Game.Weapons
{
    /// <summary>
    /// What a hit may do to the captain's qualities: the effects apply when a roll of 0 to 100
    /// comes at or under the chance.
    /// </summary>
    [Serializable]
    public class WeaponQEffect
    {
        public int ChanceToApplyEffect;
        public List<EditableQualityEffect> QualityEffects = new List<EditableQualityEffect>();
    }
}
