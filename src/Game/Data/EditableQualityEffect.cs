/*
 * Inspector-editable quality effect that AsQEffect turns into a BaseQEffect, which either sets a
 * quality to Ammount or changes it by Ammount, depending on QualityEffectType. The dropdown and
 * the Set Target Quality button fill QualityId from the editor quality table in the same way as
 * for EditableQuality.
 */
using System.Linq;
using Priderel.Core;
using Priderel.Core.QAssoc.BaseClasses;
using Priderel.Core.DataInterfaces;
using Sirenix.OdinInspector;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.Game.Data
{
    [System.Serializable]
    public class EditableQualityEffect
    {
        [ValueDropdown("ValuesFunction")]
        public int QualityId;
        public int Ammount;
        public QEffectType QualityEffectType;

        [Tooltip("This will set the QReq to the Quality matching the Id.")]
        [InlineButton("SetQReqById", "Set Target Quality")]
        public int TargetId;

        public enum QEffectType
        {
            SetToExactly,
            ChangeBy
        }

        /// <summary>
        /// QualityEffectType is not set here, so it keeps the enum's first member, SetToExactly.
        /// </summary>
        public EditableQualityEffect(int qualityId, int ammount)
        {
            QualityId = qualityId;
            Ammount = ammount;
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

        /// <summary>
        /// Fills only one of Level or SetToExactly on the result and leaves the other at its
        /// default. For example, Ammount 3 with ChangeBy sets Level to 3, while with SetToExactly
        /// it sets SetToExactly to 3. The quality comes from the repository's Get for QualityId.
        /// </summary>
        public BaseQEffect AsQEffect(IQualityRepository qualityRepository)
        {
            var result = new BaseQEffect { AssociatedQuality = qualityRepository.Get(QualityId) };

            if (QualityEffectType == QEffectType.ChangeBy)
            {
                result.Level = Ammount;
            }
            else
            {
                result.SetToExactly = Ammount;
            }
            
            return result;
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
