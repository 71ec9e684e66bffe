/*
 * Inspector-editable pair of a quality Id and an amount, built on Odin attributes: QualityId is
 * picked from a dropdown filled by ValuesFunction, and the inline button beside TargetId calls
 * SetQReqById to copy a typed Id into QualityId.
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
    public class EditableQuality
    {
        [ValueDropdown("ValuesFunction")]
        public int QualityId;
        public int Ammount;

        [Tooltip("This will set the QReq to the Quality matching the Id.")]
        [InlineButton("SetQReqById", "Set Target Quality")]
        public int TargetId;

        public EditableQuality(int qualityId, int ammount)
        {
            QualityId = qualityId;
            Ammount = ammount;
        }

        /// <summary>
        /// Copies TargetId into QualityId only when the editor quality table has that key;
        /// otherwise QualityId keeps its old value and a message is logged.
        /// </summary>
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

        ValueDropdownList<int> ValuesFunction()
        {
            var list = new ValueDropdownList<int>();
            var values = EditorController.GetQualities();
            foreach (var val in values)
            {
                // Each entry shows the table's value as its label and stores the table's key as
                // the Id.
                list.Add(val.Value, val.Key);
            }
            return list;
        }
    }
}
