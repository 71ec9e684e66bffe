/*
 * Base for formatters that build display text for requirements and challenge results. Subclasses
 * supply the token tables, challenge bands and per-category appearances. GetRequirementTooltip and
 * FormatDifficultyRoll build raw text containing markup such as [q-name] and pass it through
 * ReplaceFormattingTokens. Of the injected services, only QualityRepository is used in this class.
 */
using System.Collections.Generic;
using System.Linq;
using System.Text.RegularExpressions;
using Priderel.Core;
using Priderel.Core.DataInterfaces;
using Priderel.Core.Interfaces;
using Skyless.Assets.Code.Priderel.Core.QAssoc;
using Priderel.Core.QAssoc.BaseClasses;
using Priderel.Core.Result.DifficultyMessages;
using Priderel.Interfaces.PresentationInterfaces;
using Priderel.Presentation.Entities;
using Priderel.Presentation.Enums;
using Priderel.Presentation.PresentationData;

namespace Priderel.Presentation.Formatters
{
    /// <summary>
    /// Turns story data into display text; a game supplies its own tokens, challenge wording and
    /// quality appearances.
    /// </summary>
    public abstract class BaseStoryFormatter : IResultFormatter
    {
        protected readonly IQualityRepository QualityRepository;
        protected readonly IAreaRepository AreaRepository;
        protected readonly IDynamicTokenReplacement DynamicTokenReplacement;

        protected BaseStoryFormatter(IQualityRepository qualityRepository, IAreaRepository areaRepository,
            IDynamicTokenReplacement dynamicTokenReplacement)
        {
            QualityRepository = qualityRepository;
            AreaRepository = areaRepository;
            DynamicTokenReplacement = dynamicTokenReplacement;
        }

        /// <summary>Markup tokens and the text each is replaced with.</summary>
        public abstract Dictionary<string, string> FormattingTokens { get; }

        /// <summary>
        /// FormatDifficultyRoll takes the first band whose range holds the chance, so where bands
        /// overlap the earlier entry wins.
        /// </summary>
        public abstract List<ChallengeLevelDescription> ChallengeDescriptions { get; }

        /// <summary>
        /// Searched in list order; the first entry that lists a quality's category decides its
        /// appearance. A category listed nowhere gets nothing appended.
        /// </summary>
        public abstract List<QualityCategoryAppearance> QualityCategoryAppearances { get; }

        /// <summary>Regex patterns and their replacements, applied after FormattingTokens.</summary>
        public abstract Dictionary<string, string> TokenReplacementItems { get; }

        public abstract bool HasBeenCompleted(Quality quality, int level);

        public abstract string RemoveQuestTokens(string text);

        public virtual string GetRequirementIcon(BaseQRequirement qRequirement)
        {
            return qRequirement.AssociatedQuality.Image;
        }

        public virtual string GetFacetQEffectIcon(EventQEffect qEffect)
        {
            return qEffect.AssociatedQuality.Image;
        }

        /// <summary>
        /// "Needs" (or "Costs") the quality with its bounds, then what its category's appearance
        /// shows of the level possessed.
        /// </summary>
        public virtual string GetRequirementTooltip(BaseQRequirement qRequirement, IPossessesQualities ipq, bool isCost)
        {
            // Prefers the repository's copy of the quality and falls back to the requirement's own
            // when the id is unknown or not yet loaded.
            var quality = QualityRepository.Get(qRequirement.AssociatedQuality.Id) ?? qRequirement.AssociatedQuality;
            var min = qRequirement.GetMinLevelForQualityPossessor(ipq);
            var max = qRequirement.GetMaxLevelForQualityPossessor(ipq);
            // The wording depends on which bounds exist. With min 2 and max 5 it reads "2 to 5";
            // with both 3, "exactly 3"; with only min 2, "at least 2"; with neither, "any".
            var bounds = min != null && max != null ? (min == max ? $"exactly {min}" : $"{min} to {max}")
                : min != null ? $"at least {min}"
                : max != null ? $"no more than {max}"
                : "any";
            var text = $"{(isCost ? "Costs" : "Needs")} [q-name]{quality.Name}[/q-name] {bounds}";

            var level = ipq.GetEffectiveQualityLevel(quality);
            var appearance = QualityCategoryAppearances.FirstOrDefault(a => a.Categories.Contains(quality.Category))?.Appearance;
            // The description is appended only when the quality has one for the level possessed.
            if (appearance == QualityAppearance.WithLevel)
                text += $" (you have {level})";
            else if (appearance == QualityAppearance.WithDescription && quality.GetDescriptionForLevel(level) != null)
                text += $" (now: {quality.GetDescriptionForLevel(level)})";

            return ReplaceFormattingTokens(text + ".");
        }

        /// <summary>
        /// Applies FormattingTokens, then the TokenReplacementItems patterns; null stays null.
        /// </summary>
        public string ReplaceFormattingTokens(string text)
        {
            if (text == null)
                return null;
            // Literal tokens are replaced first, so the regex items can match text those tokens
            // produced.
            foreach (var token in FormattingTokens)
                text = text.Replace(token.Key, token.Value);
            // The keys are regex patterns, so their special characters need escaping to match
            // literally, and the values may use substitutions such as $1.
            foreach (var item in TokenReplacementItems)
                text = Regex.Replace(text, item.Key, item.Value);
            return text;
        }

        /// <summary>
        /// Names the challenge by the band its chance falls in, e.g. "A tough Iron challenge: you
        /// succeeded."
        /// </summary>
        public IResultPresentation FormatDifficultyRoll(DifficultyRollMessage message)
        {
            // Both ends of a band are inclusive. With bands 0–40 and 41–100, a chance of 41 takes
            // the second band. A chance that falls in no band makes First throw
            // InvalidOperationException.
            var band = ChallengeDescriptions.First(d => message.Chance >= d.MinChance && message.Chance <= d.MaxChance);
            var outcome = message.Succeeded ? "you succeeded" : "you failed";
            // The image comes straight from the message's quality, not through the repository as
            // in the tooltip.
            return new ResultPresentation(message.Quality.Image,
                ReplaceFormattingTokens($"{band.Name} [q-name]{message.Quality.Name}[/q-name] challenge: {outcome}."));
        }
    }
}
