/*
 * Drives a user report form through its stages: the form or its info page, then upload progress,
 * then success or failure. Callers run Initialise once, then PreShow, which raises a transparent
 * blocker and starts pumping the reporting updater each frame. Show follows with a screenshot,
 * then SetUploadProgress and SetUploadComplete as the upload goes on, and Hide at the end.
 * SetRootsVisible keeps one stage showing at a time and drops the callbacks of hidden stages,
 * while Update sends Escape to the action of whichever stage is visible. The category dropdown
 * shows short titles when closed and descriptions when open.
 */
using System;
using System.Collections.Generic;
using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using Sirenix.OdinInspector;
using TMPro;
using Unity.Cloud.UserReporting.Plugin;
using UnityEngine;
using UnityEngine.UI;

namespace Skyless.Assets.Code.Skyless.UI.Presenters
{
    public class UserReportPresenter : Presenter, IUserReportPresenter
    {
        public GameObject BackgroundBlockerTransparent;
        public GameObject BackgroundBlocker;

        [TitleGroup("Main Panel")] public GameObject MainPanel;
        public GameObject FormRoot;
        public GameObject InfoRoot;
        public Image ScreenshotPreview;
        public Button CloseButton;
        public Button SubmitButton;

        /// <summary>
        /// Each entry is one report category. Its place in Categories is the dropdown index, which
        /// is how the chosen Title and Identifier are read back.
        /// </summary>
        [Serializable]
        public class CategoryData
        {
            public string Title;
            public char Identifier;
            public string Description;
        }
        public CategoryData[] Categories;
        public TMP_Dropdown CategoryDropdown;
        public TMP_InputField DescriptionInput;
        public TextMeshProUGUI CharacterLimitText;
        /// <summary>
        /// Applied to the input in Initialise, and in the editor in OnValidate.
        /// </summary>
        [MinValue(1)] public int CharacterLimit = 1200;

        [TitleGroup("Notifications")] public GameObject Notifications;

        [TitleGroup("Submission")] public GameObject SubmissionPanel;
        public TextMeshProUGUI ProgressionText;
        public Button SubmissionCancelButton;
        public GameObject SubmissionSuccessPanel;
        public Button SubmissionSuccessButton;
        public GameObject SubmissionFailurePanel;
        public Button SubmissionFailureButton;
        public float SubmissionTimeOut = 10.0f;

        /// <summary>
        /// True while any stage panel is shown. It gates the dropdown check and the Escape handling
        /// in Update.
        /// </summary>
        private bool _visible = false;
        private Action _onReportClosed;
        private Action _onCancelSubmission;
        private Action _onSuccessOrFailureClosed;

        private TMP_SelectionCaret _descriptionCursor;
        /// <summary>
        /// Set by PreShow and cleared by Hide. While it is true, Update restarts the reporting
        /// updater as a coroutine every frame.
        /// </summary>
        private bool _updateReport = false;
        private UnityUserReportingUpdater _unityUserReportingUpdater;

        Button IUserReportPresenter.SubmitButton => SubmitButton;

        /// <summary>
        /// With three categories and the second chosen, the value is 1 and this returns
        /// Categories[1].Title. Without a dropdown it falls back to a fixed text.
        /// </summary>
        string IUserReportPresenter.ReportCategory =>
            CategoryDropdown == null ? "None" : Categories[CategoryDropdown.value].Title;

        char IUserReportPresenter.ReportCategoryIdentifier =>
            CategoryDropdown == null ? '?' : Categories[CategoryDropdown.value].Identifier;

        string IUserReportPresenter.ReportDescription =>
            DescriptionInput == null ? "(blank)" : DescriptionInput.text;

        float IUserReportPresenter.SubmissionTimeOut => SubmissionTimeOut;
        public override string PrefabPath => "Prefabs/UI/Views/User Reporting/User Report Form";

        public void Initialise()
        {
            _unityUserReportingUpdater = new UnityUserReportingUpdater();
            if (CategoryDropdown != null)
            {
                // Any change of choice rebuilds the options as titles.
                CategoryDropdown.onValueChanged.AddListener(
                    (int _) => { SetCategoryOptions(true); }
                );
            }

            if (DescriptionInput != null)
            {
                _descriptionCursor = DescriptionInput.GetComponentInChildren<TMP_SelectionCaret>();
                DescriptionInput.characterLimit = CharacterLimit;
                DescriptionInput.onValueChanged.AddListener(OnDescriptionTextChanged);
                DescriptionInput.onSelect.AddListener(OnDescriptionBoxSelected);
                DescriptionInput.onDeselect.AddListener(OnDescriptionBoxDeselected);
            }
        }

        public void PreShow()
        {
            SetRootVisible(BackgroundBlockerTransparent, true);
            _updateReport = true;
        }

        public void Show(Texture2D screenshot, Action onReportClosed)
        {
            // Stops coroutines on this behaviour, including any updater runs started from Update.
            StopAllCoroutines();

            // Turns on the main panel and notifications and turns off the upload and result
            // panels, which also clears their callbacks.
            SetRootsVisible(true, true, false, false, false);
            ShowForm();

            if (ScreenshotPreview != null)
            {
                // The sprite covers the whole screenshot with a centred pivot. Hide later destroys
                // both the sprite and its texture, so the texture belongs to this presenter from
                // here on.
                ScreenshotPreview.sprite = Sprite.Create(screenshot,
                    new Rect(0.0f, 0.0f, screenshot.width, screenshot.height), 0.5f * Vector2.one);
                ScreenshotPreview.preserveAspect = true;
            }

            if (CategoryDropdown != null)
            {
                CategoryDropdown.value = 0;
                SetCategoryOptions(true);
                // Records the baseline child count for Update's open test, taken while the
                // dropdown is closed.
                _dropdownChildrenWhenClosed = CategoryDropdown.transform.childCount;
                _dropdownOpen = false;
            }

            if (DescriptionInput != null)
            {
                DescriptionInput.text = null;
            }

            _onReportClosed = onReportClosed;
            if (CloseButton != null)
            {
                CloseButton.onClick.RemoveAllListeners();
                // The listener reads the field when clicked, so the latest onReportClosed is used.
                // Earlier listeners are removed first, so one click calls it only once.
                CloseButton.onClick.AddListener(() => { _onReportClosed?.Invoke(); });
            }
        }

        public void Hide()
        {
            if (ScreenshotPreview != null && ScreenshotPreview.sprite != null)
            {
                Destroy(ScreenshotPreview.sprite.texture);
                Destroy(ScreenshotPreview.sprite);
            }

            // Turning every panel off also turns off both blockers, including the one PreShow
            // raised.
            SetRootsVisible(false, false, false, false, false);
            _updateReport = false;
        }

        private void Update()
        {
            if (_updateReport && _unityUserReportingUpdater != null)
            {
                // Reset before each start so the same updater can run again as a fresh coroutine.
                _unityUserReportingUpdater.Reset();
                StartCoroutine(_unityUserReportingUpdater);
            }

            if (_visible)
            {
                if (CategoryDropdown != null)
                {
                    var childrenCount = CategoryDropdown.transform.childCount;
                    // An open dropdown adds child objects, so a count above the closed baseline
                    // means it is open. On a change the options switch to titles when closed and
                    // to descriptions when open.
                    var dropdownOpen = childrenCount > _dropdownChildrenWhenClosed;
                    if (dropdownOpen != _dropdownOpen)
                    {
                        _dropdownOpen = dropdownOpen;
                        SetCategoryOptions(!_dropdownOpen);
                    }
                }

                // Escape acts on the first stage found showing, checked in this order: main panel,
                // then upload, then result.
                if (Input.GetKeyDown(KeyCode.Escape))
                {
                    if (MainPanel != null && MainPanel.activeInHierarchy)
                    {
                        // From the info page, Escape goes back to the form; from the form, it
                        // closes the report.
                        if (InfoRoot != null && InfoRoot.activeInHierarchy)
                        {
                            ShowForm();
                        }
                        else
                        {
                            _onReportClosed?.Invoke();
                        }
                    }
                    else if (SubmissionPanel != null && SubmissionPanel.activeInHierarchy)
                    {
                        // Escape can cancel only when the cancel button is usable, which
                        // SetUploadProgress ties to the timed-out flag.
                        if (SubmissionCancelButton != null && SubmissionCancelButton.interactable)
                        {
                            _onCancelSubmission?.Invoke();
                        }
                    }
                    else if ((SubmissionSuccessPanel != null && SubmissionSuccessPanel.activeInHierarchy) ||
                             (SubmissionFailurePanel != null && SubmissionFailurePanel.activeInHierarchy))
                    {
                        _onSuccessOrFailureClosed?.Invoke();
                    }
                }
            }
        }

        public void SetUploadProgress(string progress, bool timedOut, Action onCancelClicked)
        {
            // If any of these three is missing, nothing changes, not even the visible stage.
            if (SubmissionPanel == null || ProgressionText == null || SubmissionCancelButton == null)
            {
                return;
            }

            SetRootsVisible(false, false, true, false, false);

            // Kept so Escape can cancel, as well as being set on the button below.
            _onCancelSubmission = onCancelClicked;

            ProgressionText.text = progress;
            // Cancel is only offered once the upload has timed out.
            SubmissionCancelButton.interactable = timedOut;
            SubmissionCancelButton.onClick.RemoveAllListeners();
            SubmissionCancelButton.onClick.AddListener(() => { onCancelClicked?.Invoke(); });
        }

        public void SetUploadComplete(bool success, Action callback)
        {
            // Exactly one of the success and failure panels shows, chosen by success. The upload
            // panel hides, which clears its cancel callback.
            SetRootsVisible(false, false, false, success, !success);
            _onSuccessOrFailureClosed = callback;
            Button button = success ? SubmissionSuccessButton : SubmissionFailureButton;
            if (button != null)
            {
                button.onClick.RemoveAllListeners();
                button.onClick.AddListener(() => { callback?.Invoke(); });
            }
        }

        private void SetRootsVisible(bool main, bool notifications, bool submission, bool success, bool failure)
        {
            SetRootVisible(MainPanel, main);
            SetRootVisible(Notifications, notifications);
            SetRootVisible(SubmissionPanel, submission);
            SetRootVisible(SubmissionSuccessPanel, success);
            SetRootVisible(SubmissionFailurePanel, failure);

            // Callbacks are dropped for stages that aren't shown, so Escape can't call an action
            // left over from an earlier stage.
            if (!submission)
            {
                _onCancelSubmission = null;
            }

            if (!success && !failure)
            {
                _onSuccessOrFailureClosed = null;
            }

            // Both blocker objects follow whether any stage is shown.
            _visible = main || notifications || submission || success || failure;

            SetRootVisible(BackgroundBlockerTransparent, _visible);
            SetRootVisible(BackgroundBlocker, _visible);
        }

        private void SetRootVisible(GameObject root, bool visible)
        {
            // Only toggles when the hierarchy state differs. Null roots are skipped, so any panel
            // may be left unassigned.
            if (root != null && root.activeInHierarchy != visible)
            {
                root.SetActive(visible);
            }
        }

        /// <summary>
        /// Holds the child count of the closed dropdown, recorded in Show, and the open state
        /// Update last saw.
        /// </summary>
        private int _dropdownChildrenWhenClosed;
        private bool _dropdownOpen;

        private void SetCategoryOptions(bool justTitle)
        {
            if (CategoryDropdown == null)
            {
                return;
            }

            var options = new List<string>();
            for (int i = 0; i < Categories.Length; ++i)
            {
                // Titles are used for the closed dropdown and descriptions for its open list.
                options.Add(justTitle ? Categories[i].Title : Categories[i].Description);
            }

            // Clearing the options resets the choice to the first, so the chosen one is put back.
            int chosen = CategoryDropdown.value;
            CategoryDropdown.ClearOptions();
            CategoryDropdown.AddOptions(options);
            CategoryDropdown.SetValueWithoutNotify(chosen);

            // While the dropdown is open, the caption is set back to the chosen title, and each
            // already-built list item gets its new text directly.
            if (_dropdownOpen)
            {
                CategoryDropdown.GetComponentInChildren<TextMeshProUGUI>().text =
                    Categories[CategoryDropdown.value].Title;
                var dropdownList = CategoryDropdown.transform.Find("Dropdown List").GetChild(0).GetChild(0);
                for (int i = 0; i < Categories.Length; ++i)
                {
                    // Items start at child index 1, so category i is child 1 + i of the list
                    // content.
                    dropdownList.GetChild(1 + i).GetComponentInChildren<TextMeshProUGUI>().text = options[i];
                }
            }
        }

        public void ShowInfo()
        {
            SetRootsVisible(true, true, false, false, false);
            if (FormRoot != null)
            {
                // The info page and the form share the main panel, and only one of them is active
                // at a time.
                FormRoot.SetActive(false);
            }

            if (InfoRoot != null)
            {
                InfoRoot.SetActive(true);
            }
        }

        public void ShowForm()
        {
            SetRootsVisible(true, true, false, false, false);
            if (FormRoot != null)
            {
                FormRoot.SetActive(true);
            }

            if (InfoRoot != null)
            {
                InfoRoot.SetActive(false);
            }

            if (DescriptionInput != null)
            {
                // Focuses the description box so typing can start at once.
                DescriptionInput.Select();
            }
        }

        private void OnDescriptionTextChanged(string text)
        {
            if (CharacterLimitText != null)
            {
                // For example, 12 typed characters with the default limit shows "12 / 1200".
                CharacterLimitText.text = $"{text.Length} / {CharacterLimit}";
            }
        }

        private void OnDescriptionBoxSelected(string text)
        {
            if (_descriptionCursor != null)
            {
                // The selection caret shows only while the box has focus.
                _descriptionCursor.gameObject.SetActive(true);
            }
        }

        private void OnDescriptionBoxDeselected(string text)
        {
            if (_descriptionCursor != null)
            {
                _descriptionCursor.gameObject.SetActive(false);
            }
        }

        private void OnValidate()
        {
            if (DescriptionInput != null)
            {
                // Keeps the input's limit in step with edits made in the inspector.
                DescriptionInput.characterLimit = CharacterLimit;
            }
        }

        void OnApplicationFocus(bool hasFocus)
        {
            // When the user takes focus back after having left the app, the dropdown contents
            //  sometimes seem to freeze - this is a work-around.
            if (hasFocus && _dropdownOpen && CategoryDropdown != null)
            {
                CategoryDropdown.GetComponentInChildren<TextMeshProUGUI>().text =
                    Categories[CategoryDropdown.value].Title;
            }
        }
    }
}
