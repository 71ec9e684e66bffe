/*
 * Init loads the advice, turning each record's bounds into requirements and noting which pieces
 * are tied to a zone effect. CheckIfTutorialShouldFire shows each piece the captain has not seen
 * whose requirements are open to them. A zoned piece also needs the last effect reported by
 * UpdateTerrorEffect to match its zone. Headers serve as each piece's identity in the captain's
 * shown set.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;
using Priderel.Core.QAssocExtensions;
using Skyless.Assets.Code.Skyless.Game.Data;
using Skyless.Assets.Code.Skyless.Procgen;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using Skyless.Assets.Code.Skyless.UI.Presenters.Generic.Tutorial;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Services
{
    /// <summary>
    /// The advice in the text asset Data/Tutorials, each piece shown once per captain.
    /// </summary>
    public class TutorialService : ITutorialService
    {
        private readonly ICharacterService _characterService;
        private readonly IGameState _gameState;
        private readonly ITutorialPopupController _popupController;
        private List<Tutorial> _tutorials = new List<Tutorial>();
        /// <summary>
        /// Keyed by the Tutorial instances built in Init. Only records with a Zone get an entry, so
        /// a piece with no entry can show in any zone.
        /// </summary>
        private readonly Dictionary<Tutorial, NodeZone.ETerrorEffect> _zoneOf = new Dictionary<Tutorial, NodeZone.ETerrorEffect>();
        /// <summary>
        /// Holds the enum's default value until UpdateTerrorEffect is first called.
        /// </summary>
        private NodeZone.ETerrorEffect _terrorEffect;

        public TutorialService(ICharacterService characterService, IGameState gameState, ITutorialPopupController popupController)
        {
            _characterService = characterService;
            _gameState = gameState;
            _popupController = popupController;
        }

        public void Init()
        {
            var records = JsonSerializer.Deserialize<List<TutorialRecord>>(Resources.Load<TextAsset>("Data/Tutorials").text);
            _tutorials = records.Select(r => new Tutorial
            {
                Header = r.Header,
                Description = r.Description,
                Requirements = r.Requirements.Select(q => new EditableQualityRequirement(q.QualityId, q.MinLevel, q.MaxLevel)).ToList()
            }).ToList();
            // Index i pairs each record with its Tutorial because Select keeps the records' order.
            // Enum.Parse throws on a zone name that is not an ETerrorEffect member.
            for (int i = 0; i < records.Count; i++)
                if (records[i].Zone != null)
                    _zoneOf[_tutorials[i]] = Enum.Parse<NodeZone.ETerrorEffect>(records[i].Zone);
        }

        public void UpdateTerrorEffect(NodeZone.ETerrorEffect terrorEffect)
        {
            _terrorEffect = terrorEffect;
            CheckIfTutorialShouldFire();
        }

        public void CheckIfTutorialShouldFire()
        {
            var captain = _characterService.CurrentCharacter;
            if (captain == null || captain.TutorialState.TutorialsDisabled || _gameState.GamePaused.Value)
                return;

            // ToList takes a snapshot before any header is added, so two pieces that share a
            // header can both show in the same pass.
            foreach (var tutorial in _tutorials.Where(t => !captain.TutorialState.Shown.Contains(t.Header)).ToList())
            {
                // Because && binds tighter than ||, a piece is skipped when its requirements are
                // closed, or when it has a zone that differs from the current effect.
                if (!tutorial.Requirements.Select(r => r.AsQRequirement()).OpenFor(captain)
                    || _zoneOf.TryGetValue(tutorial, out var zone) && zone != _terrorEffect)
                    continue;
                captain.TutorialState.Shown.Add(tutorial.Header);
                _popupController.DisplayTutorial(tutorial);
            }
        }

        /// <summary>A piece of advice as the data holds it; a null bound is no bound.</summary>
        private class TutorialRecord
        {
            public string Header { get; set; }
            public string Description { get; set; }
            /// <summary>The kind of zone the ship must be in, if any.</summary>
            public string Zone { get; set; }
            public List<RequirementRecord> Requirements { get; set; }
        }

        private class RequirementRecord
        {
            public int QualityId { get; set; }
            public int? MinLevel { get; set; }
            public int? MaxLevel { get; set; }
        }
    }
}
