/*
 * Shows a titled, scrolling list of index entries. AddItem builds each entry through the injected
 * factory under ScrollContent, wires its clicks to the caller's action, stores it and rechecks
 * scrolling. Scrolling is on only when the entries outnumber Height. Dispose destroys this view's
 * object.
 */
using System;
using System.Collections.Generic;
using Candlelight.UI;
using DG.Tweening;
using Skyless.Assets.Code.Skyless.Game.Container;
using Skyless.Assets.Code.Skyless.Game.Handlers;
using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using UniRx;
using UnityEngine;
using UnityEngine.UI;
using Zenject;


namespace Skyless.Assets.Code.Skyless.UI.Presenters.HUD
{
    public class IndexPresenter : Presenter, IIndexPresenter
    {
        public override string PrefabPath => "Prefabs/UI/Views/HUD/Index";
        private const int DEFAULT_INDEX_HEIGHT = 5;

        [Inject]
        private IPresenterFactory<IIndexItemPresenter> _indexPresenterFactory;

        /// <summary>
        /// Sets up the list and the default height of 5 at construction, so AddItem and
        /// UpdateScroll work without further setup.
        /// </summary>
        public IndexPresenter()
        {
            _indexItemPresenters = new List<IIndexItemPresenter>();
            Height = DEFAULT_INDEX_HEIGHT;
        }

        #region interface

        //UI Content
        public HyperText Title;
        public System.Collections.Generic.List<IIndexItemPresenter> IndexItemPresenters
        {
            get
            {
                return _indexItemPresenters;
            }
        }

        /// <summary>
        /// A change takes effect at the next UpdateScroll or AddItem.
        /// </summary>
        public int Height { get; set; }

        //UI
        public GameObject ScrollView;
        public Transform ScrollContent;

        public void SetTitle(string title)
        {
            Title.text = title;
        }

        public void UpdateScroll()
        {
            // Needs a ScrollRect on ScrollView; with Height 5, five entries stay fixed and a sixth
            // turns scrolling on.
            ScrollView.GetComponent<ScrollRect>().vertical = IndexItemPresenters.Count > Height;
        }

        /// <summary>
        /// Hidden entries still count toward the scroll check, because the flag is set after
        /// UpdateScroll. The action runs on every click, and a null action throws on the first
        /// click.
        /// </summary>
        public IIndexItemPresenter AddItem(int order, string text, Action action, bool hidden)
        {
            IIndexItemPresenter presenter = _indexPresenterFactory.Create(ScrollContent, string.Empty);
            presenter.Order = order;
            presenter.Text = text;
            presenter.WhenClicked.Subscribe(x =>
            {
                action();
            });
            IndexItemPresenters.Add(presenter);
            UpdateScroll();
            presenter.Hidden = hidden;
            return presenter;
        }

        #endregion

        private readonly System.Collections.Generic.List<IIndexItemPresenter> _indexItemPresenters;

        public override void Dispose()
        {
            // Both checks use Unity's overloaded null handling, so an object that is already
            // destroyed is not destroyed again.
            if (gameObject != null && !gameObject.Equals(null))
            {
                Destroy(gameObject);
            }
        }
    }
}
