/*
 * Contract for the view listing all tutorials: containers for footer and tips, set up with a title
 * and a back action.
 */
using System;
using UnityEngine;

namespace Skyless.Assets.Code.Skyless.UI.Presenters
{
    public interface ITutorialViewAllPresenter
    {
        RectTransform FooterContainer { get; set; }
        RectTransform TipContainer { get; set; }
        void Init(string title, Action backFromControls);
        void BackFromControls();
    }
}
