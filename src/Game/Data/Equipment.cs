/*
 * MonoBehaviour that ties a piece of equipment to a quality and holds the quality requirements
 * that decide whether a possessor may use it. Requirements are stored as
 * EditableQualityRequirement entries for the inspector. Each enumeration of the IRequiresQualities
 * view projects them to BaseQRequirement objects, and OpenFor checks those against the possessor.
 */
using System;
using Priderel.Core;
using Priderel.Core.Interfaces;
using Priderel.Core.QAssoc;
using System.Collections.Generic;
using Priderel.Core.QAssoc.BaseClasses;
using Priderel.Core.QAssoc.Interfaces;
using Priderel.Core.QAssocExtensions;
using System.Linq;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Data
{
    public class Equipment : MonoBehaviour, IQAssoc, IEquipment, IRequiresQualities
    {
        public int EquipmentTier = 1;

        public Quality AssociatedQuality { get; set; }

        public int QualityId;
        public List<EditableQualityRequirement> QualitiesRequired;

        /// <summary>
        /// Select is lazy, so each enumeration builds new BaseQRequirement objects from the list as
        /// it stands then.
        /// </summary>
        IEnumerable<BaseQRequirement> IRequiresQualities.QualitiesRequired { 
            get { return QualitiesRequired.Select(x => x.AsQRequirement()); }
        }

        public Equipment()
        {
            QualitiesRequired = new List<EditableQualityRequirement>();
        }

        /// <summary>
        /// Keeps at most one entry per quality through this path: an existing entry for q.Id has
        /// both bounds overwritten, and otherwise a new entry is added; a null bound is stored as
        /// -1.
        /// </summary>
        public void AddQualityRequired(Quality q, int? minLevel, int? maxLevel)
        {
            var existing = QualitiesRequired.FirstOrDefault(x => x.QualityId == q.Id);
            if (existing == null)
            {
                this.QualitiesRequired.Add(new EditableQualityRequirement(q.Id, minLevel, maxLevel));
            }
            else
            {
                existing.MinLevel = EditableQualityRequirement.Denormalise(minLevel);
                existing.MaxLevel = EditableQualityRequirement.Denormalise(maxLevel);
            }
        }

        /// <summary>
        /// Removes only the first entry whose QualityId matches; if nothing matches, it does
        /// nothing.
        /// </summary>
        public void RemoveQualityRequired(Quality q)
        {
            var existing = QualitiesRequired.FirstOrDefault(x => x.QualityId == q.Id);
            if (existing != null)
            {
                QualitiesRequired.Remove(existing);
            }
        }

        public bool OpenFor(IPossessesQualities c)
        {
            return ((IRequiresQualities)this).QualitiesRequired.OpenFor(c);
        }

        #region IEquipment

        /// <summary>
        /// Any exception raised while reading gameObject is logged and turned into a null result
        /// instead of reaching the caller.
        /// </summary>
        public GameObject GameObject { 
            get 
            {
                try
                {
                    return this.gameObject;
                }
                catch (Exception e)
                {
                    Debug.Log("Equipment Exception: " + e.Message);
                    return null;
                }
            }
        }
        int IEquipment.EquipmentTier { get { return EquipmentTier; } }
        #endregion
    }
}
