using System;
using System.Collections.Generic;
using System.Linq;
using Priderel.Core;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.Utilities.Randomisation;

namespace Skyless.Assets.Code.Skyless.Data
{
    /// <summary>
    /// The captain's passing thoughts about their qualities: each message belongs to a quality and
    /// a range of its level, and is drawn by its weight.
    /// </summary>
    [Serializable]
    public class AmbientMessageHandler
    {
        [Serializable]
        public class AmbientMessage
        {
            public int QualityId;
            public int MinLevel;
            public int MaxLevel = int.MaxValue;
            public int Weight = 1;
            public string Text;
            public bool HideDate;
        }

        public List<AmbientMessage> Messages = new List<AmbientMessage>();

        /// <summary>A message for the captain's level of the quality; none (empty) when no message fits.</summary>
        public AmbientMessageData ReturnWeightedMessageForQuality(IRandomUtility random, ICharacterService characterService, Quality quality)
        {
            var level = characterService.CurrentCharacter.GetEffectiveQualityLevel(quality);
            var fitting = Messages.Where(m => m.QualityId == quality.Id && level >= m.MinLevel && level <= m.MaxLevel).ToList();
            if (fitting.Count == 0)
                return new AmbientMessageData();
            var message = random.GetByRandomWeighted(fitting.Select(m => (IWeighted<AmbientMessage>)new Weighted<AmbientMessage>(m.Weight, m)));
            return new AmbientMessageData { Messages = new List<string> { message.Text }, HideDate = message.HideDate };
        }
    }
}
