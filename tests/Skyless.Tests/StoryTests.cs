/*
 * Checks how the story layer turns inspector-edited values into runtime effects and requirements,
 * decides when equipment is open, links library equipment to qualities, and renders messages,
 * tooltips, icons and credits as text. Every test uses the quality repository that the constructor
 * loads and a stub possessor whose levels the test sets directly. Each test builds the objects it
 * needs and drives them through their public methods. Editor buttons are private, so they are
 * reached by reflection. Results are compared with exact strings or numbers. xUnit creates a new
 * class instance for each test, so _captain starts with no levels every time.
 */
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Priderel.Core;
using Priderel.Core.DataInterfaces;
using Priderel.Core.Interfaces;
using Priderel.Core.QAssoc.BaseClasses;
using Priderel.Core.QAssoc.Interfaces;
using Priderel.Core.Result.DifficultyMessages;
using Priderel.Interfaces.PresentationInterfaces;
using Priderel.Interfaces.ResultInterfaces;
using Priderel.Presentation.Formatters;
using Skyless.Assets.Code.Priderel.Core.QAssoc;
using Skyless.Assets.Code.Priderel.Data;
using Skyless.Assets.Code.Skyless.Game.Data;
using Skyless.Assets.Code.Skyless.Game.Fetches;
using Skyless.Assets.Code.Skyless.Game.Formatters;
using UnityEngine;
using Xunit;
using Zenject;

namespace Skyless.Tests
{
    public class StoryTests : EngineTest
    {
        /// <summary>
        /// Stub possessor that keys levels by quality Id. Any quality missing from Levels reads as
        /// level 0, so a test only sets the qualities it checks.
        /// </summary>
        private class Possessor : IPossessesQualities
        {
            public readonly Dictionary<int, int> Levels = new Dictionary<int, int>();
            public int GetEffectiveQualityLevel(Quality quality) => Levels.TryGetValue(quality.Id, out var level) ? level : 0;
        }

        /// <summary>
        /// Requirement that adds only the custom-messages interface to the base requirement. The
        /// tooltip test shows that such a requirement is still described with the plain "Needs ...
        /// no more than" wording.
        /// </summary>
        private class CustomRequirement : BaseQRequirement, Skyless.Assets.Code.Priderel.Core.QAssoc.Interfaces.IQRequirementWithCustomMessages
        {
        }

        /// <summary>
        /// Success message subclass with difficulty 50. The flush test expects it to stay behind
        /// when challenge messages are flushed, while the base success at 35 and the failure at 100
        /// are removed.
        /// </summary>
        private class LateSuccess : DifficultyRollSuccessMessage
        {
            public LateSuccess(Quality quality) : base(quality, 50)
            {
            }
        }

        /// <summary>
        /// New for every test; Load in the constructor fills it before any test asks for a quality
        /// by Id.
        /// </summary>
        private readonly QualityRepository _qualities = new QualityRepository();
        private readonly Possessor _captain = new Possessor();

        public StoryTests()
        {
            _qualities.Load();
        }

        /// <summary>
        /// Calls a private parameterless instance method by name, as an inspector button would. If
        /// the name is wrong, GetMethod returns null and Invoke throws a NullReferenceException.
        /// </summary>
        private static void EditorButton(object target, string method) =>
            target.GetType().GetMethod(method, BindingFlags.Instance | BindingFlags.NonPublic).Invoke(target, null);

        [Fact]
        public void InspectorEditedValuesBecomeRuntimeEffectsAndRequirements()
        {
            // ChangeBy puts the edited value in Level and leaves SetToExactly null. SetToExactly
            // does the reverse, as the two asserts below show.
            var change = new EditableQualityEffect(1, 2) { QualityEffectType = EditableQualityEffect.QEffectType.ChangeBy }.AsQEffect(_qualities);
            var set = new EditableQualityEffect(1, 7) { QualityEffectType = EditableQualityEffect.QEffectType.SetToExactly }.AsQEffect(_qualities);
            Assert.Equal(("Iron", 2, (int?)null), (change.AssociatedQuality.Name, change.Level.Value, change.SetToExactly));
            Assert.Equal(((int?)null, 7), (set.Level, set.SetToExactly.Value));

            // The min bound is an expression: with quality 2 at level 4, "[q:2] - 1" gives 3. An
            // empty max gives null.
            _captain.Levels[2] = 4;
            var rich = new RichEditableQualityRequirement { QualityId = 3, MinLevel = "[q:2] - 1", MaxLevel = "" }.AsQRequirement(_captain);
            Assert.Equal((3, (int?)3, (int?)null), (rich.AssociatedQuality.Id, rich.MinLevel, rich.MaxLevel));
            // Text that is not an expression gives a null MinLevel instead of throwing.
            Assert.Null(new RichEditableQualityRequirement { QualityId = 3, MinLevel = "lots" }.AsQRequirement(_captain).MinLevel);

            // Built with (4, null, -5), the editable object reads MinLevel -1 and MaxLevel 5.
            // AsQRequirement turns the -1 into a null bound and keeps the 5.
            var fixedBounds = new EditableQualityRequirement(4, null, -5);
            Assert.Equal((-1, 5), (fixedBounds.MinLevel, fixedBounds.MaxLevel));
            Assert.Equal(((int?)null, (int?)5), (fixedBounds.AsQRequirement().MinLevel, fixedBounds.AsQRequirement().MaxLevel));
        }

        [Fact]
        public void InspectorButtonsPickOnlyKnownQualities()
        {
            // Id 20 is a known quality, so the button copies TargetId into QualityId.
            var quality = new EditableQuality(1, 3) { TargetId = 20 };
            EditorButton(quality, "SetQReqById");
            Assert.Equal(20, quality.QualityId);

            // Id 999 matches no quality. QualityId keeps its constructed value 1, and the button
            // logs a message instead.
            var effect = new EditableQualityEffect(1, 3) { TargetId = 999 };
            EditorButton(effect, "SetQReqById");
            Assert.Equal(1, effect.QualityId);
            Assert.Contains("No Quality matching that Id was found!", Host.Logged);

            // The private dropdown source lists qualities by name, with the Id as the value; for
            // example "Find the Lens" is 22.
            var choices = (Sirenix.OdinInspector.ValueDropdownList<int>)typeof(RichEditableQualityRequirement)
                .GetMethod("ValuesFunction", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(new RichEditableQualityRequirement(), null);
            Assert.Contains(choices, c => c.Text == "Find the Lens" && c.Value == 22);
        }

        [Fact]
        public void EquipmentIsOpenOnlyWithinItsRequirements()
        {
            // Requirements are keyed by quality Id. The second Add for Id 1 replaces the first,
            // leaving min 3 and no max. Id 2 is removed, and removing the absent Id 3 changes
            // nothing, so one entry is left.
            var engine = new GameObject("Coal Engine").AddComponent<Engine>();
            engine.AddQualityRequired(new Quality { Id = 1 }, 2, 4);
            engine.AddQualityRequired(new Quality { Id = 1 }, 3, null);
            engine.AddQualityRequired(new Quality { Id = 2 }, null, 1);
            engine.RemoveQualityRequired(new Quality { Id = 2 });
            engine.RemoveQualityRequired(new Quality { Id = 3 });

            Assert.Single(engine.QualitiesRequired);
            // Level 2 is below the min of 3. Level 30 passes only because the replacement dropped
            // the old max of 4.
            _captain.Levels[1] = 2;
            Assert.False(engine.OpenFor(_captain));
            _captain.Levels[1] = 30;
            Assert.True(engine.OpenFor(_captain));
            Assert.Same(engine.gameObject, ((IEquipment)engine).GameObject);

            // Min and max both 1 means exactly 1: level 2 fails and level 1 passes, so every
            // stored requirement must hold at once.
            engine.AddQualityRequired(new Quality { Id = 4 }, 1, 1);
            _captain.Levels[4] = 2;
            Assert.False(engine.OpenFor(_captain));
            _captain.Levels[4] = 1;
            Assert.True(engine.OpenFor(_captain));
        }

        [Fact]
        public void LibraryLinksItsEquipmentToTheQualitiesOnce()
        {
            // The container supplies the repository. Injection is the point at which the library
            // resolves its equipment's QualityId to a loaded quality.
            var container = new DiContainer();
            container.Bind<IQualityRepository>().FromInstance(_qualities);
            var library = ScriptableObject.CreateInstance<EquipmentLibrary>();
            var engine = new GameObject("Engine").AddComponent<Engine>();
            engine.QualityId = 100;
            engine.AddQualityRequired(new Quality { Id = 1 }, 2, null);
            library.Equipment = new Equipment[] { engine };
            container.Inject(library);

            // Id 100 resolves to the engine, carrying the repository's quality name. An Id with no
            // equipment gives null.
            Assert.Equal("Coal Engine", ((IEquipmentLibrary)library).GetByQualityId(100).AssociatedQuality.Name);
            Assert.Null(((IEquipmentLibrary)library).GetByQualityId(101));

            // After injection, reassigning Equipment leaves the exposed list with the single item
            // linked at injection, so the link is made only once.
            var plating = new GameObject("Plating").AddComponent<Equipment>();
            plating.QualityId = 101;
            library.Equipment = new Equipment[] { engine, plating };
            Assert.Single(((IEquipmentLibrary)library).Equipment);
        }

        [Fact]
        public void MessagesAreCollectedFlushedAndPresented()
        {
            // The null message is dropped when added, which leaves three stored messages.
            var fetch = new MessageDisplayFetch();
            var formatter = new SkylessStoryFormatter(_qualities, null, null);
            var iron = _qualities.Get(1);
            fetch.AddMessage(new DifficultyRollSuccessMessage(iron, 35));
            fetch.AddMessage(null);
            fetch.AddMessage(new LateSuccess(iron));
            fetch.AddMessage(new DifficultyRollFailureMessage(_qualities.Get(2), 100));

            Assert.Equal(3, fetch.GetMessagesAsList().Count);
            // The challenge flush removes and formats the two base-type difficulty messages; 35
            // reads as "tough" and 100 as "presents no". The LateSuccess subclass is left in the
            // list.
            var challenges = fetch.FlushChallengeMessagesAsPresentations(formatter).Select(p => p.Text).ToList();
            Assert.Equal(new[]
            {
                "A tough <b>Iron</b> challenge: you succeeded.",
                "Presents no <b>Mirrors</b> challenge: you failed."
            }, challenges);
            Assert.IsType<LateSuccess>(fetch.GetMessagesAsList().Single());

            // The remaining message is presented with the image "iron", and the general flush then
            // empties the list.
            var presentations = fetch.FlushMessagesAsPresentations(formatter);
            Assert.Equal("iron", presentations.Single().Image);
            Assert.Empty(fetch.FlushMessagesAsList());
        }

        [Fact]
        public void StoryTextReplacesTokensAndDescribesRequirementsByCategory()
        {
            // Tokens become rich-text tags: q-name becomes bold, em becomes italic, and a list
            // item becomes a bullet line ending in a newline, with its bracketed text in the
            // descriptive style. Null input returns null.
            var formatter = new SkylessStoryFormatter(_qualities, null, null);
            Assert.Equal("<b>Iron</b> and <i>rust</i>\n○ <style=\"descriptive\">a door</style>\n",
                formatter.ReplaceFormattingTokens("[q-name]Iron[/q-name] and [em]rust[/em][list][listitem][a door][/listitem][/list]"));
            Assert.Null(formatter.ReplaceFormattingTokens(null));

            // With quality 10 at level 2, the tooltip shows that level's description after "now:".
            // With the cost flag set, quality 11 reads "Costs" and reports the level held.
            _captain.Levels[10] = 2;
            _captain.Levels[11] = 1;
            Assert.Equal("Needs <b>A Dream of Falling Stars</b> at least 1 (now: You wake with ash on your fingers.).",
                formatter.GetRequirementTooltip(Requirement(10, 1, null), _captain, false));
            Assert.Equal("Costs <b>Nervous Whistle</b> exactly 1 (you have 1).",
                formatter.GetRequirementTooltip(Requirement(11, 1, 1), _captain, true));
            // A custom-message requirement with only MaxLevel 3 reads "no more than 3" and gets no
            // current-level suffix.
            Assert.Equal("Needs <b>Iron</b> no more than 3.",
                formatter.GetRequirementTooltip(new CustomRequirement { AssociatedQuality = _qualities.Get(1), MaxLevel = 3 }, _captain, false));
        }

        [Fact]
        public void QuestAndObjectiveTooltipsDescribeTheirStages()
        {
            // Qualities 21 and 22 are described in stages, with the current level appended in
            // italics; 22 also names quality 20 as its parent. Qualities 20 and 23 keep the plain
            // "Needs" wording.
            var formatter = new SkylessStoryFormatter(_qualities, null, null);
            _captain.Levels[21] = 2;
            _captain.Levels[22] = 1;
            const string now = " <i>(now at stage {0})</i>";

            Assert.Equal("<b>Oil for the Lamp</b> must have reached stage 3" + string.Format(now, 2),
                formatter.GetRequirementTooltip(Requirement(21, 3, null), _captain, false));
            Assert.Equal("<b>Oil for the Lamp</b> must not be past stage 4" + string.Format(now, 2),
                formatter.GetRequirementTooltip(Requirement(21, null, 4), _captain, false));
            Assert.Equal("<b>Find the Lens</b> of <b>The Drowned Lighthouse</b> must be at stage 1 to 2" + string.Format(now, 1),
                formatter.GetRequirementTooltip(Requirement(22, 1, 2), _captain, false));
            // A stage requirement with no bounds has no tooltip (null), while the plain quality 23
            // with no bounds reads "any".
            Assert.Null(formatter.GetRequirementTooltip(Requirement(22, null, null), _captain, false));
            Assert.Equal("Needs <b>The Drowned Lighthouse</b> at least 5.",
                formatter.GetRequirementTooltip(Requirement(20, 5, null), _captain, false));
            Assert.Equal("Needs <b>Chart the Shoals</b> any.",
                formatter.GetRequirementTooltip(Requirement(23, null, null), _captain, false));

            // Icons are looked up by quality: requirement 22 and effect 21 give "lighthouse", and
            // requirement 23 gives "shoals".
            Assert.Equal("lighthouse", formatter.GetRequirementIcon(Requirement(22, 1, null)));
            Assert.Equal("shoals", formatter.GetRequirementIcon(Requirement(23, 1, null)));
            Assert.Equal("lighthouse", formatter.GetFacetQEffectIcon(new EventQEffect { AssociatedQuality = _qualities.Get(21) }));
            // Quality 20 counts as completed at level 5 but not at 4. RemoveQuestTokens keeps
            // "[Complete]" in the level-5 description but strips "[COMPLETE]", so the match
            // depends on case.
            Assert.True(formatter.HasBeenCompleted(_qualities.Get(20), 5));
            Assert.False(formatter.HasBeenCompleted(_qualities.Get(20), 4));
            Assert.Equal("[Complete] The lamp burns again.", formatter.RemoveQuestTokens(_qualities.Get(20).GetDescriptionForLevel(5)));
            Assert.Equal(" done", formatter.RemoveQuestTokens("[COMPLETE] done"));
        }

        /// <summary>
        /// Builds a bare requirement around a repository quality; a null bound leaves that side
        /// open.
        /// </summary>
        private BaseQRequirement Requirement(int id, int? min, int? max) =>
            new BaseQRequirement { AssociatedQuality = _qualities.Get(id), MinLevel = min, MaxLevel = max };

        [Fact]
        public void CreditsRollEndsWithTheBackersInGroups()
        {
            // The backer groups are the group whose title starts with "Special thanks" and every
            // group after it.
            var credits = Credits.Content;
            var backerGroups = credits.SkipWhile(g => !(g.Title ?? "").StartsWith("Special thanks")).ToList();
            var backers = Resources.Load<TextAsset>("Credits/Backers").text.TrimEnd('\n').Split('\n');

            // These asserts fix the layout. The first entry's Names is a single space. There are
            // three backer groups, and only the first has a title. Each group is at most 400
            // characters once its separators become newlines, and each has a gutter of 50.
            // Together the groups list every line of Credits/Backers in order.
            Assert.Equal(" ", credits[0].Names);
            Assert.Equal(3, backerGroups.Count);
            Assert.All(backerGroups.Skip(1), g => Assert.Equal(string.Empty, g.Title));
            Assert.All(backerGroups, g => Assert.True(g.Names.Replace(", ", "\n").Length <= 400 && g.Gutter == 50));
            Assert.Equal(backers, string.Join(", ", backerGroups.Select(g => g.Names.TrimEnd(',', ' '))).Split(", "));
            // Loading the backers list again must not throw.
            Credits.LoadBackersList();
        }
    }
}
