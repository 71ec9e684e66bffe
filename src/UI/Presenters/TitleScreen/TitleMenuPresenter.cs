/*
 * Moves a highlight marker to whichever UI object the event system has selected on the title menu.
 * Initialise records the marker's starting x, and SetupFirstMenuItem seeds the remembered
 * selection so the first item doesn't cause a move. Each frame Update compares the current
 * selection with the remembered one. On a change it picks an x column from the object's name and
 * passes the object's rect to MoveHighlighter, which tweens the marker's y.
 */
using DG.Tweening;
using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using UnityEngine;
using UnityEngine.EventSystems;

namespace Skyless.Assets.Code.Skyless.UI.Presenters.TitleScreen
{
    public class TitleMenuPresenter : Presenter, ITitleMenuPresenter
    {
        public GameObject ButtonContainerObject;
        public Candlelight.UI.HyperText VersionText;
        public RectTransform HighlightIndicator;

        private GameObject _currentSelectedItem;
        private float _defaultXValue;
        GameObject ITitleMenuPresenter.ButtonContainerObject => ButtonContainerObject;

        /// <summary>
        /// The target y is the object's position plus half its height; for example, y 300 with
        /// height 60 gives 330. The tween runs for 0.25 s and snaps to whole values.
        /// </summary>
        public void MoveHighlighter(RectTransform target)
        {
            var newYValue = target.transform.position.y +
                            (target.sizeDelta.y / 2);
            HighlightIndicator.DOMoveY(newYValue, 0.25f, true).SetEase(Ease.InOutSine);
        }

        public void Initialise()
        {
            // This must run before Update moves the marker, or the default column stays at 0.
            _defaultXValue = HighlightIndicator.transform.position.x;
            VersionText.text = $"Sunless Skies v{Application.version}";
        }

        public void SetupFirstMenuItem(GameObject item)
        {
            _currentSelectedItem = item;
        }

        private void Update()
        {
            // A cleared selection is ignored, so the marker stays on the last item.
            if (EventSystem.current.currentSelectedGameObject != null && _currentSelectedItem != EventSystem.current.currentSelectedGameObject)
            {
                var newRectTransform = EventSystem.current
                    .currentSelectedGameObject.GetComponent<RectTransform>();
                if (newRectTransform != null)
                {
                    if (newRectTransform.name.Contains("TitleScreenButton"))
                    {
                        if (HighlightIndicator.transform.position.x != _defaultXValue)
                        {
                            HighlightIndicator.transform.position = new Vector3(_defaultXValue,  HighlightIndicator.transform.position.y);
                        }
                    }
                    else
                    {
                        // Objects whose names don't mark them as title buttons put the marker at a
                        // fixed offset from the right screen edge.
                        HighlightIndicator.transform.position = new Vector3(Screen.width - 508,  HighlightIndicator.transform.position.y) ;
                       
                    }
                    MoveHighlighter(newRectTransform);

                }

                // The object is remembered even when it has no RectTransform, so it isn't checked
                // again every frame.
                _currentSelectedItem = EventSystem.current.currentSelectedGameObject;
            }
        }

        public override string PrefabPath => "Prefabs/UI/Views/TitleScreen/Title Screen";
        
        public override void Dispose()
        {
            _currentSelectedItem = null;
            Destroy(gameObject);
        }

        public void DestroyMenuScreen()
        {
            _currentSelectedItem = null;
            Destroy(gameObject);
        }
    }
}
