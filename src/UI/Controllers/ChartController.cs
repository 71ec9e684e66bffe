/*
 * Keeps the icon that each landmark shows on the chart. Initialise records the icon of each
 * LandmarkBehaviour found in the scene but skips landmarks already present, so an override set
 * earlier survives. OverrideChartIcon replaces an entry outright, whether or not the landmark was
 * there.
 */
using System.Collections.Generic;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.UI.Controllers
{
    public class ChartController : IChartController
    {
        private readonly Dictionary<LandmarkBehaviour, eIconType> _icons = new Dictionary<LandmarkBehaviour, eIconType>();

        /// <summary>The icon the chart shows for each charted landmark.</summary>
        public IReadOnlyDictionary<LandmarkBehaviour, eIconType> Icons => _icons;

        public void Initialise()
        {
            foreach (var landmark in Object.FindObjectsOfType<LandmarkBehaviour>())
            {
                if (!_icons.ContainsKey(landmark))
                    _icons[landmark] = landmark.IconType;
            }
        }

        public void OverrideChartIcon(LandmarkBehaviour landmark, eIconType iconType)
        {
            _icons[landmark] = iconType;
        }
    }
}
