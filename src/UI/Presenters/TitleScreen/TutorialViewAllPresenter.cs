/*
 * Fills in a tutorial view. Init sets the title and gives one back action both to the runtime
 * input handler and to this presenter's BackFromControls, so either route leaves the view the same
 * way. The footer and tip containers can be read and replaced through the interface, for callers
 * to fill.
 */
using System;
using Candlelight.UI;
using Skyless.Assets.Code.Skyless.Game.Handlers;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using UnityEngine;
using Zenject;

namespace Skyless.Assets.Code.Skyless.UI.Presenters.TitleScreen
{
    public class TutorialViewAllPresenter : Presenter, ITutorialViewAllPresenter
    {
        [Inject] private IRuntimeInputHandler _runtimeInputHandler;
        [Inject] private IPreferencesService _preferencesService;

        private Action _backAction;
        
        public HyperText Title;
        public RectTransform FooterContainer;
        public RectTransform TipContainer;

        RectTransform ITutorialViewAllPresenter.FooterContainer
        {
            get => FooterContainer;
            set => FooterContainer = value;
        }

        RectTransform ITutorialViewAllPresenter.TipContainer
        {
            get => TipContainer;
            set => TipContainer = value;
        }

        public void Init(string title, Action backFromControls)
        {
            Title.text = title;
            _backAction = backFromControls;
            _runtimeInputHandler.SetBackAction(backFromControls);
        }

        public void BackFromControls()
        {
            // Calling this before Init throws, because the action is still null.
            _backAction.Invoke();
        }

        public override string PrefabPath =>
            "Prefabs/UI/Views/Generic/Tutorial/TutorialViewAll";
    }
}
