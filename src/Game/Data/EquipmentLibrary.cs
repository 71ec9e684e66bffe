/*
 * ScriptableObject asset that lists Equipment components and exposes them through
 * IEquipmentLibrary. On the first enumeration, it links each item to the repository's Quality for
 * its QualityId. It also swaps each requirement's quality for the repository's instance with the
 * same Id, then caches the results, and later reads return that cache. Awake must have run and the
 * repository must have been injected before that first read.
 */
using System.Collections.Generic;
using System.Linq;
using Priderel.Core;
using Priderel.Core.DataInterfaces;
using UnityEngine;
using Zenject;

namespace Skyless.Assets.Code.Skyless.Game.Data
{
    [CreateAssetMenu(fileName = "EquipmentLibrary", menuName = "Skyless Objects/Equipment/Equipment Library", order = 1)]
    public class EquipmentLibrary : ScriptableObject, IEquipmentLibrary
    {
        [Inject] private readonly IQualityRepository _qualityRepository;

        private bool _initialised;
        private List<IEquipment> _equipment;

        public Equipment[] Equipment;

        public void Awake()
        {
            _equipment = new List<IEquipment>();
        }

        IEnumerable<IEquipment> IEquipmentLibrary.Equipment
        {
            get
            {
                if (!_initialised)
                {
                    foreach (var e in this.Equipment)
                    {
                        e.AssociatedQuality = _qualityRepository.Get(e.QualityId);
                        var eq = (IEquipment)e;
                        foreach (var required in eq.QualitiesRequired)
                        {
                            required.AssociatedQuality = _qualityRepository.Get(required.AssociatedQuality.Id);
                        }

                        _equipment.Add(eq);
                    }

                    _initialised = true;
                }
                return _equipment;
            }
        }

        public IEquipment GetByQualityId(int qualityId)
        {
            // Returns the first match, or null when no item has that quality Id.
            return ((IEquipmentLibrary)this).Equipment.FirstOrDefault(x => x.AssociatedQuality.Id == qualityId);
        }
    }
}
