/*
 * Each time it is enabled, switches scene objects and chart icons on or off depending on which
 * quality-requirement groups the current character meets. It does nothing until the quality
 * repository is ready. It then checks the groups top to bottom. For a group that is met, it
 * activates the group's Enable objects, deactivates its Disable objects and passes its icon
 * overrides to the chart controller. Later matching groups can undo earlier ones unless stopping
 * after the first match is ticked.
 */
using System.Linq;
using Priderel.Core.DataInterfaces;
using Priderel.Core.QAssoc.BaseClasses;
using Priderel.Core.QAssocExtensions;
using Skyless.Assets.Code.Skyless.Game.Data;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.Classes;
using Skyless.Assets.Code.Skyless.Game.Procedural_Generation.SceneBehaviourScripts;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using Sirenix.OdinInspector;
using UnityEngine;
using Zenject;

namespace Skyless.Assets.Code.Skyless.Game.Procedural_Generation
{
	public class EnableByQuality : MonoBehaviour
	{
		[SerializeField, Tooltip("If this box is ticked then as soon as one group's requirements are met, no more groups will be checked. Groups are processed top to bottom.")]
		private bool _stopAfterRequirementsMet;

		[SerializeField]
		private EnableGroup[] _groups;
		
		[Inject] private IQualityRepository _qualityRepository;
		[Inject] private ICharacterService _characterService;
		[Inject] private IChartController _chartController;

		private void OnEnable()
		{
			if (_qualityRepository.Ready == false)
			{
				return;
			}
			
			for (var i = 0; i < _groups.Length; i++)
			{
				// Each editable requirement is converted, and the group is met only when OpenFor
				// holds for the current character.
				var requirements = _groups[i].QualityRequirements.Select(x => x.AsQRequirement());
			
				var met = requirements.OpenFor(_characterService.CurrentCharacter);
				if (met)
				{
					SetArrayActive(_groups[i].Enable, true);
					SetArrayActive(_groups[i].Disable, false);
	
					SetChartIcons(_groups[i].ChartIconOverrides);
	
					if (_stopAfterRequirementsMet)
					{
						break;
					}
				}
			}
		}

		private void SetArrayActive(GameObject[] array, bool active)
		{
			for (int i = 0, count = array.Length; i < count; i++)
			{
				// Empty or null slots left in the inspector are skipped instead of throwing.
				if (array[i] == null || array[i].Equals(null))
				{
					continue;
				}
				
				array[i].SetActive(active);
			}
		}

		private void SetChartIcons(ChartIconOverride[] overrides)
		{
			for (int i = 0, count = overrides.Length; i < count; i++)
			{
				// Overrides with no landmark set are skipped; the icon type is passed through
				// unchanged.
				if (overrides[i].Landmark == null || overrides[i].Landmark.Equals(null))
				{
					continue;
				}
				
				_chartController.OverrideChartIcon(overrides[i].Landmark, overrides[i].IconType);
			}
		}

		/// <summary>
		/// One inspector row holds the requirements, the objects to enable and disable, and the
		/// chart icon overrides applied when the requirements are met.
		/// </summary>
		[System.Serializable]
		private class EnableGroup
		{
			[Tooltip("Optional"), LabelWidth(70f)]
			public string Description;
			public EditableQualityRequirement[] QualityRequirements;
			[SceneObjectsOnly]
			public GameObject[] Enable;
			[SceneObjectsOnly]
			public GameObject[] Disable;
			[PropertySpace(SpaceBefore = -0.1f, SpaceAfter = 12f)]
			public ChartIconOverride[] ChartIconOverrides;
		}

		[System.Serializable]
		private class ChartIconOverride
		{
			[HideLabel, HorizontalGroup]
			[SceneObjectsOnly]
			public LandmarkBehaviour Landmark;
			[HideLabel, HorizontalGroup]
			public eIconType IconType;
		}
	}
}
