/*
 * Two inspector-editable forms of a quality requirement, each of which produces a
 * BaseQRequirement. The rich form keeps its bounds as expression strings and evaluates them
 * against a given possessor. The plain form keeps integer bounds, in which -1 stands for no bound,
 * and converts them with Normalise. Both build the requirement's quality as a new Quality that
 * carries only the Id.
 */
using System;
using System.Linq;
using Priderel.Core;
using Priderel.Core.Interfaces;
using Priderel.Core.QAssoc;
using Priderel.Core.QAssoc.BaseClasses;
using Priderel.Core.QAssocExtensions;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Data
{
    [System.Serializable]
    public class RichEditableQualityRequirement
    {
        [ValueDropdown("ValuesFunction")]
        public int QualityId;
        public String MinLevel;
        public String MaxLevel;

        public RichEditableQualityRequirement()
        {}

        /// <summary>
        /// Both bounds are worked out from the possessor at call time, so the same instance can
        /// give different requirements for different possessors.
        /// </summary>
        public BaseQRequirement AsQRequirement(IPossessesQualities possessor)
        {
            return new BaseQRequirement
            {
                AssociatedQuality = new Quality { Id = QualityId },
                MinLevel = possessor.TryGetExpressionResultForQualityPossessor(MinLevel),
                MaxLevel = possessor.TryGetExpressionResultForQualityPossessor(MaxLevel),
            };
        }

        ValueDropdownList<int> ValuesFunction()
        {
            var list = new ValueDropdownList<int>();
            var values = EditorController.GetQualities();
            foreach (var val in values)
            {
                list.Add(val.Value, val.Key);
            }
            return list;
        }
    }

    [System.Serializable]
    public class EditableQualityRequirement
    {
        [ValueDropdown("ValuesFunction")]
        public int QualityId;
        /// <summary>
        /// Bounds are stored as plain ints so the inspector can edit them; -1 means the bound is
        /// absent.
        /// </summary>
        public int MinLevel;
        public int MaxLevel;

        [Tooltip("This will set the QReq to the Quality matching the Id.")]
        [InlineButton("SetQReqById", "Set Target Quality")]
        public int TargetId;

        /// <summary>
        /// A null bound becomes -1 and a negative one becomes its absolute value, so a minLevel of
        /// -4 is stored as 4.
        /// </summary>
        public EditableQualityRequirement(int qualityId, int? minLevel, int? maxLevel)
        {
            QualityId = qualityId;
            MinLevel = Denormalise(minLevel);
            MaxLevel = Denormalise(maxLevel);
        }

        void SetQReqById()
        {
            var qualities = EditorController.GetQualities();
            if (qualities.Keys.Contains(TargetId))
            {
                QualityId = TargetId;
            }
            else
            {
                Debug.Log("No Quality matching that Id was found!");
            }
        }

        public BaseQRequirement AsQRequirement()
        {
            return new BaseQRequirement
            {
                AssociatedQuality = new Quality { Id = QualityId }, 
                MinLevel = Normalise(MinLevel),
                MaxLevel = Normalise(MaxLevel),
            };
        }

        /// <summary>
        /// Change a normalised int or null range to a Denormalised int where -1 = null and abs(x) == x.
        /// </summary>
        public static int Denormalise(int? value)
        {
            // Example: null gives -1, 7 gives 7 and -7 gives 7; int.MinValue makes Math.Abs throw
            // an OverflowException.
            return !value.HasValue ? -1 : Math.Abs(value.Value);
        }

        /// <summary>
        /// Change a denormalised int back into an int? with null == -1 and int? > 0.
        /// </summary>
        public static int? Normalise(int value)
        {
            // Example: -1 gives null, 0 gives 0 and -5 gives 5, so Denormalise followed by
            // Normalise returns null for null and the absolute value otherwise.
            return value == -1 ? null : (int?)Math.Abs(value);
        }

        ValueDropdownList<int> ValuesFunction()
        {
            var list = new ValueDropdownList<int>();
            var values = EditorController.GetQualities();
            foreach (var val in values)
            {
                list.Add(val.Value, val.Key);
            }
            return list;
        }
    }
}
