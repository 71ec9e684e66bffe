/*
 * Supplies game-specific data and quest-aware text to the shared story formatter base: markup
 * token tables, challenge odds wording, how quality categories are shown and a bracket-to-style
 * rule. Quest completion is read from a '[complete]' prefix on a level description. Icons fall
 * back from a parent quality to the quality itself. Tooltips for quests and objectives that have a
 * parent are built by the quest and objective text helpers and then run through
 * ReplaceFormattingTokens, while other requirements use the base tooltip.
 */
using System;
using System.Collections.Generic;
using Priderel.Core;
using Priderel.Core.DataInterfaces;
using Priderel.Core.Interfaces;
using Priderel.Core.QAssoc.BaseClasses;
using Priderel.Interfaces.Enums;
using Priderel.Presentation.Entities;
using Priderel.Presentation.Enums;
using Priderel.Presentation.Formatters;
using Priderel.Presentation.Formatters.RequirementTextFormatters;

namespace Skyless.Assets.Code.Skyless.Game.Formatters
{
    public class SkylessStoryFormatter : BaseStoryFormatter
    {
        public SkylessStoryFormatter(IQualityRepository qualityRepository, IAreaRepository areaRepository,
            IDynamicTokenReplacement dynamicTokenReplacement)
            : base(qualityRepository, areaRepository, dynamicTokenReplacement)
        {
        }

        /// <summary>
        /// Each get builds a fresh dictionary, so a caller may change the result without affecting
        /// later reads. For example '[q-name]' maps to '&lt;b&gt;' and '[listitem]' to an
        /// open-circle prefix.
        /// </summary>
        public override Dictionary<string, string> FormattingTokens
        {
            get
            {
                return new Dictionary<string, string>()
                {
                    {"[q-name]", "<b>"},
                    {"[/q-name]", "</b>"},
                    {"[em]", "<i>"},
                    {"[/em]", "</i>"},
                    {"[list]", "\n"},
                    {"[/list]", string.Empty},
                    {"[listitem]", "○ "},
                    {"[listitem-current]", "● "},
                    {"[/listitem]", "\n"}
                };
            }
        }

        /// <summary>
        /// The first two numbers of each entry form consecutive bands from 0 to 100 with no gaps or
        /// overlaps, so a whole value in that range falls in exactly one band; 45 falls in 41–50,
        /// 'A very chancy'. Groups run hard up to 40, medium from 41 to 70 and easy from 71 to 99,
        /// and 100 alone has group None.
        /// </summary>
        public override List<ChallengeLevelDescription> ChallengeDescriptions
        {
            get
            {
                return new List<ChallengeLevelDescription>()
                {
                    new ChallengeLevelDescription(0, 10, ChallengeGroup.hard, "An almost impossible",
                        "a long shot...but you might win."),
                    new ChallengeLevelDescription(11, 30, ChallengeGroup.hard, "A high-risk",
                        "the odds are strongly against you here."),
                    new ChallengeLevelDescription(31, 40, ChallengeGroup.hard, "A tough",
                        "the odds are against you here."),
                    new ChallengeLevelDescription(41, 50, ChallengeGroup.medium, "A very chancy",
                        "it could go either way."),
                    new ChallengeLevelDescription(51, 60, ChallengeGroup.medium, "A chancy",
                        "it could go either way."),
                    new ChallengeLevelDescription(61, 70, ChallengeGroup.medium, "A modest", "pretty good odds."),
                    new ChallengeLevelDescription(71, 80, ChallengeGroup.easy, "A very modest", "pretty good odds."),
                    new ChallengeLevelDescription(81, 90, ChallengeGroup.easy, "A low-risk", "how can you fail?"),
                    new ChallengeLevelDescription(91, 99, ChallengeGroup.easy, "A straightforward",
                        "a sure thing. Or is it?"),
                    new ChallengeLevelDescription(100, 100, ChallengeGroup.None, "Presents no",
                        "a sure thing. Or is it? Yes, it is.")
                };
            }
        }

        public override List<QualityCategoryAppearance> QualityCategoryAppearances
        {
            get
            {
                // Contacts and Acquaintance share one appearance entry, as do Story and
                // Circumstance, through the array overload.
                return new List<QualityCategoryAppearance>()
                {
                    new QualityCategoryAppearance(Category.BasicAbility, QualityAppearance.Default),
                    new QualityCategoryAppearance(Category.MajorLateral, QualityAppearance.Default),
                    new QualityCategoryAppearance(Category.Menace, QualityAppearance.Default),
                    new QualityCategoryAppearance(Category.Dreams, QualityAppearance.WithDescription),
                    new QualityCategoryAppearance(Category.Quirk, QualityAppearance.WithLevel),
                    new QualityCategoryAppearance(new[] {Category.Contacts, Category.Acquaintance},
                        QualityAppearance.Basic),
                    new QualityCategoryAppearance(new[] {Category.Story, Category.Circumstance}, QualityAppearance.WithDescription)
                };
            }
        }

        public override Dictionary<string, string> TokenReplacementItems
        {
            get
            {
                // The key is a regular expression that matches '[', any run of non-']' characters,
                // then ']'. $1 keeps the captured inner text, so '[the harbour]' would become
                // '<style="descriptive">the harbour</style>'.
                return new Dictionary<string, string>()
                {
                    {"\\[([^\\]]*)\\]", "<style=\"descriptive\">$1</style>"}
                };
            }
        }

        public override bool HasBeenCompleted(Quality quality, int level)
        {
            // A missing or empty description counts as not completed, which also keeps ToLower
            // from being called on null.
            var description = quality.GetDescriptionForLevel(level);
            if (string.IsNullOrEmpty(description))
                return false;
            // Lowercasing first makes the prefix check case-insensitive, so '[COMPLETE] Found' and
            // '[Complete] Found' both count.
            return description.ToLower().StartsWith("[complete]");
        }

        public override string RemoveQuestTokens(string text)
        {
            if (string.IsNullOrEmpty(text))
                return text;
            // Only the all-lowercase and all-uppercase spellings are stripped; other casings such
            // as '[Complete]' stay in the text.
            text = text.Replace("[complete]", string.Empty);
            return text.Replace("[COMPLETE]", string.Empty);
        }

        public override string GetRequirementIcon(BaseQRequirement qRequirement)
        {
            // Only objectives get the parent-first image lookup here; every other category goes to
            // the base icon lookup.
            if (qRequirement.AssociatedQuality.Category == Category.Objective)
            {
                var objectiveQuality = qRequirement.AssociatedQuality;
                
                return objectiveQuality.ParentQuality != null ? objectiveQuality.ParentQuality.Image : objectiveQuality.Image;
            }

            return base.GetRequirementIcon(qRequirement);
        }

        public override string GetFacetQEffectIcon(Priderel.Core.QAssoc.EventQEffect qEffect)
        {
            var quality = qEffect.AssociatedQuality;
            // Unlike requirement icons, this parent-first fallback applies to every category.
            return quality.ParentQuality != null ? quality.ParentQuality.Image : quality.Image;
        }

        public override string GetRequirementTooltip(BaseQRequirement qRequirement, IPossessesQualities ipq, bool isCost)
        {
            // Stays null for a quest or objective with a parent when neither a minimum nor a
            // maximum level exists for this possessor.
            string tooltip = null;
            // Set only when a quest or objective text helper writes the tooltip, so base tooltips
            // come back from this method unchanged.
            bool replaceTokens = false;

            // CUSTOM MESSAGES
            if (qRequirement is Priderel.Core.QAssoc.Interfaces.IQRequirementWithCustomMessages)
            {
                // Requirements with custom messages take priority over quest handling, even when
                // their quality is a quest or an objective.
                tooltip = base.GetRequirementTooltip(qRequirement, ipq, isCost);
            }
            else if (qRequirement.AssociatedQuality.Category == Category.Quest || qRequirement.AssociatedQuality.Category == Category.Objective)
            {
                int currentQuestLevel = ipq.GetEffectiveQualityLevel(qRequirement.AssociatedQuality);

                var questQuality = qRequirement.AssociatedQuality;
                // Both bounds depend on the possessor and may be null; a null bound is left out of
                // the helper call.
                var minLevelForQuest = qRequirement.GetMinLevelForQualityPossessor(ipq);
                var maxLevelForQuest = qRequirement.GetMaxLevelForQualityPossessor(ipq);

                if (questQuality.Category == Category.Quest)
                {
                    // A quest with no parent quality is treated like an ordinary requirement and
                    // gets the base tooltip.
                    if (qRequirement.AssociatedQuality.ParentQuality == null)
                    {
                        tooltip = base.GetRequirementTooltip(qRequirement, ipq, isCost);
                    }
                    else if (maxLevelForQuest != null && minLevelForQuest != null)
                    {
                        // The combined case is tested first; otherwise a requirement with both
                        // bounds would fall into the max-only branch and lose its minimum. For
                        // example, min 2 and max 5 both reach DesribeMinAndMax, along with the
                        // current level.
                        tooltip = QuestQRequirementText.DesribeMinAndMax(
                            questQuality, minLevelForQuest.Value, maxLevelForQuest.Value, currentQuestLevel);
                        replaceTokens = true;
                    }
                    else if (maxLevelForQuest != null)
                    {
                        tooltip = QuestQRequirementText.DescribeMax(
                            questQuality, maxLevelForQuest.Value, currentQuestLevel);
                        replaceTokens = true;
                    }
                    else if (minLevelForQuest != null)
                    {
                        tooltip = QuestQRequirementText.DescribeMin(
                            questQuality, minLevelForQuest.Value, currentQuestLevel);
                        replaceTokens = true;
                    }
                }
                else
                {
                    if (qRequirement.AssociatedQuality.ParentQuality == null)
                    {
                        tooltip = base.GetRequirementTooltip(qRequirement, ipq, isCost);
                    }
                    else
                    {
                        // Objective helpers take the parent quality as well as the objective
                        // itself.
                        var rootQuestQuality = qRequirement.AssociatedQuality.ParentQuality;
                        // Set before the bound checks, so it stays true even when neither bound
                        // exists and the tooltip is still null.
                        replaceTokens = true;

                        if (maxLevelForQuest != null && minLevelForQuest != null)
                        {
                            tooltip = ObjectiveQRequirementText.DesribeMinAndMax(
                                questQuality, rootQuestQuality, minLevelForQuest.Value, maxLevelForQuest.Value,
                                currentQuestLevel);
                        }
                        else if (maxLevelForQuest != null)
                        {
                            tooltip = ObjectiveQRequirementText.DescribeMax(
                                questQuality, rootQuestQuality, maxLevelForQuest.Value, currentQuestLevel);
                        }
                        else if (minLevelForQuest != null)
                        {
                            tooltip = ObjectiveQRequirementText.DescribeMin(
                                questQuality, rootQuestQuality, minLevelForQuest.Value, currentQuestLevel);
                        }
                    }
                }

            }
            else
            {
                tooltip = base.GetRequirementTooltip(qRequirement, ipq, isCost);
            }

            if (replaceTokens)
                tooltip = ReplaceFormattingTokens(tooltip);
            return tooltip;

        }
    }
}
