/*
 * Runs an in-game feedback form backed by Unity Cloud User Reporting, moving through a private
 * State from Closed to TakingScreenshots, GeneratingReport, Open, Uploading and
 * SubmissionComplete. Initialise must run first: it configures the reporting client, builds the
 * presenter, wires the submit button and subscribes the feedback key. Opening a report saves the
 * selection, time scale, pause and gamepad state, then freezes the game and disables input;
 * CloseUserReport restores each of these. Submitting fills the report's summary, fields,
 * attachments and dimensions, sends it, and shows progress and the result through the presenter.
 */
using Priderel.Core.DataInterfaces;
using Skyless.Assets.Code.Skyless.Game.Config;
using Skyless.Assets.Code.Skyless.Game.Handlers;
using Skyless.Assets.Code.Skyless.Game.PlayerInput;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using Skyless.Assets.Code.Skyless.UI.Presenters;
using Skyless.Assets.Code.Skyless.Utilities;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Skyless.Assets.Code.Skyless.UI.BaseClasses;
using Unity.Cloud.UserReporting.Plugin;
using Unity.Cloud.UserReporting.Client;
using Unity.Cloud.UserReporting;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;
using UniRx;


namespace Skyless.Assets.Code.Skyless.UI.Controllers
{
    public class UserReportController : Controller, IUserReportController
    {
        private readonly IPresenterFactory<IUserReportPresenter> _userReportPresenterFactory;
        private IUserReportPresenter _presenter;
        private IPlayerInput _playerInput;
        private IRuntimeInputHandler _runtimeInputHandler;
        private IGameState _gameState;
        private ICharacterService _characterService;
        private ICharacterRepository _characterRepository;
        private IFileHelper _fileHelper;
        private IConfiguration _config;
        /// <summary>
        /// Created in Initialise; Shutdown disposes and clears it.
        /// </summary>
        private List<IDisposable> _disposables;

        /// <summary>
        /// Set only by the CreateUserReport callback and cleared when a new report opens;
        /// OnSubmitButtonClicked writes into it.
        /// </summary>
        private UserReport _report;
        private GameObject _previousSelection;
        /// <summary>
        /// Time scale from before the form opened; reset to 1 once restored.
        /// </summary>
        private float _previousTimeScale = 1.0f;
        /// <summary>
        /// Kept so closing only undoes the pause and gamepad changes that opening made.
        /// </summary>
        private bool _wasGamePaused;
        private bool _wasGamepadActive;
        /// <summary>
        /// Set when the form was opened from the pause menu, which is hidden while the form is up
        /// and shown again on close.
        /// </summary>
        private IPauseMenuController _pauseMenu;
        /// <summary>
        /// Unscaled time the upload began, used to decide when cancelling is offered.
        /// </summary>
        private float _timeSubmissionStarted;
        /// <summary>
        /// Lifecycle of one report; only Closed allows a new one to open.
        /// </summary>
        private enum State
        {
            Closed,
            TakingScreenshots,
            GeneratingReport,
            Open,
            Uploading,
            SubmissionComplete
        }
        private State _state;

        public UserReportController(
            IPresenterFactory<IUserReportPresenter> userReportPresenterFactory,
            IPlayerInput playerInput,
            IRuntimeInputHandler runtimeInputHandler,
            IGameState gameState,
            ICharacterService characterService,
            ICharacterRepository characterRepository,
            IFileHelper fileHelper,
            IConfiguration config)
        {
            _userReportPresenterFactory = userReportPresenterFactory;
            _playerInput = playerInput;
            _runtimeInputHandler = runtimeInputHandler;
            _gameState = gameState;
            _characterService = characterService;
            _characterRepository = characterRepository;
            _fileHelper = fileHelper;
            _config = config;
        }

        public void Initialise()
        {
            UnityUserReporting.Configure(new UserReportingClientConfiguration());

            // Turning this to false makes Unity Cloud not process CrashReport stuff and go straight into
            // the feedback when clicking on the system report.
            UnityUserReporting.CurrentClient.IsConnectedToLogger = true;
            _presenter = _userReportPresenterFactory.Create(Director.UserReporting);
            if (_presenter != null)
            {
                _presenter.Initialise();
                if (_presenter.SubmitButton != null)
                {
                    _presenter.SubmitButton.onClick.RemoveAllListeners();
                    _presenter.SubmitButton.onClick.AddListener(OnSubmitButtonClicked);
                }
            }
            // With the fields at their defaults this hides the form, sets the state to Closed,
            // enables input, sets the time scale to 1 and pushes GamePaused false.
            CloseUserReport();
            _disposables = new List<IDisposable>();
            _disposables.Add(_playerInput.WhenKeyDown.Where(x => x.Option == ControlOption.GiveFeedback).Subscribe(y =>
            {
                TryOpenNewReport(null); // Will not be overriding the pause menu to hide
            }));
        }

        /// <summary>
        /// Removes only the key subscription; the presenter and reporting client are left as they
        /// are.
        /// </summary>
        public void Shutdown()
        {
            _disposables.ForEach(x => { x.Dispose(); });
            _disposables.Clear();
        }

        /// <summary>
        /// Ignored unless the presenter exists and the state is Closed, so pressing the key while
        /// the form is open, generating or uploading does nothing.
        /// </summary>
        public void TryOpenNewReport(IPauseMenuController pauseMenu)
        {
            if (_presenter == null || _state != State.Closed)
            {
                return;
            }
            _report = null;
            _state = State.TakingScreenshots;
            // Marks the feedback menu as open; CloseUserReport clears it again.
            _gameState.InFeedbackMenu.SetValueAndForceNotify(true);

            // Selection, time scale and pause state are captured before being changed so
            // CloseUserReport can put them back.
            _previousSelection = UnityEngine.EventSystems.EventSystem.current.currentSelectedGameObject;
            _previousTimeScale = Time.timeScale;
            _wasGamePaused = _gameState.GamePaused.Value;
            // We want to do this this way to avoid noting pause as a reason for hiding the Lore when it is displayed
            //  from the main menu.
            if (!_wasGamePaused)
            {
                _gameState.GamePaused.SetValueAndForceNotify(true);
            }
            // The game is frozen whether or not it was already paused.
            Time.timeScale = 0f;

            _wasGamepadActive = _gameState.GamepadActive.Value;
            if (_wasGamepadActive)
            {
                _runtimeInputHandler.DeactivateGamepad(true);
            }
            _playerInput.DisableInput();

            _presenter.PreShow();

            _pauseMenu = pauseMenu;
            if (_pauseMenu != null)
            {
                _pauseMenu.HideBeforeFeedback();
            }

            // Two screenshots are requested: the 2048 one has an empty callback, and the 512 one
            // shows the form with its image and then starts building the report.
            UnityUserReporting.CurrentClient.ClearScreenshots();
            UnityUserReporting.CurrentClient.TakeScreenshot(2048, 2048, (UserReportScreenshot screenshot) =>
            {
                // We only care about the smaller thumbnail instance.
            });
            UnityUserReporting.CurrentClient.TakeScreenshot(512, 512, (UserReportScreenshot screenshot) =>
            {
                var screenshotBytes = Convert.FromBase64String(screenshot.DataBase64);
                // LoadImage resizes the 1x1 texture to the size of the decoded image.
                Texture2D screenshotAsTexture = new Texture2D(1, 1);
                screenshotAsTexture.LoadImage(screenshotBytes);
                // CloseUserReport is handed to the presenter as the form's close action.
                _presenter.Show(screenshotAsTexture, CloseUserReport);
                GenerateReport();
            });
        }

        /// <summary>
        /// Undoes TryOpenNewReport step by step: reshows a hidden pause menu, enables input,
        /// reactivates the gamepad if it was active, restores the time scale, unpauses only if the
        /// game was not already paused, and reselects the earlier object. Returning to Closed also
        /// makes a late CreateUserReport callback be ignored.
        /// </summary>
        public void CloseUserReport()
        {
            if (_presenter != null)
            {
                _presenter.Hide();
            }
            if (_pauseMenu != null)
            {
                _pauseMenu.ShowAfterFeedback();
                _pauseMenu = null;
            }
            _playerInput.EnableInput();
            if (_wasGamepadActive)
            {
                _runtimeInputHandler.ActivateGamepad(true);
            }
            Time.timeScale = _previousTimeScale;
            // A later close without an open in between therefore restores normal speed.
            _previousTimeScale = 1f;
            if (!_wasGamePaused)
            {
                _gameState.GamePaused.SetValueAndForceNotify(false);
            }
            EventSystem.current.SetSelectedGameObject(_previousSelection);
            _previousSelection = null;
            _state = State.Closed;
            _gameState.InFeedbackMenu.SetValueAndForceNotify(false);
        }

        /// <summary>
        /// Submit stays disabled until the report object exists, because OnSubmitButtonClicked
        /// writes into _report.
        /// </summary>
        private void GenerateReport()
        {
            _state = State.GeneratingReport;
            if (_presenter != null && _presenter.SubmitButton != null)
            {
                _presenter.SubmitButton.interactable = false;
            }
            UnityUserReporting.CurrentClient.CreateUserReport((UserReport newReport) =>
            {
                // A report made after the form was closed leaves it closed.
                if (_state != State.GeneratingReport)
                {
                    return;
                }
                _report = newReport;
                _state = State.Open;
                if (_presenter != null && _presenter.SubmitButton != null)
                {
                    _presenter.SubmitButton.interactable = true;
                }
            });
        }

        private void OnSubmitButtonClicked()
        {
            _state = State.Uploading;
            var reportBody = _presenter.ReportDescription.Trim();
            // The summary is "category: text" capped at 64 characters; a 100-character summary is
            // cut to its first 63 characters plus an ellipsis, giving 64.
            _report.Summary = String.Format("{0}: {1}", _presenter.ReportCategoryIdentifier, reportBody);
            int maxChars = 64;
            if (_report.Summary.Length > maxChars)
            {
                _report.Summary = _report.Summary.Substring(0, maxChars - 1) + "…";
            }
            reportBody = "\n" + reportBody;
            // Cleared first so a retry after a failed upload, which keeps the same report, does
            // not add duplicate Category and Description entries.
            _report.Fields.Clear();
            _report.Fields.Add(new UserReportNamedValue("Category", _presenter.ReportCategory));
            _report.Fields.Add(new UserReportNamedValue("Description", reportBody));

            AddReportAttachments();
            AddReportDimensions();

            _timeSubmissionStarted = Time.unscaledTime;
            // Progress text floors the upload fraction to a percentage, so 0.456 shows
            // "Uploading... 45%", and adds a confirming line once it reaches 1. Cancelling is
            // offered only after SubmissionTimeOut seconds of unscaled time, which still advances
            // while the time scale is 0.
            UnityUserReporting.CurrentClient.SendUserReport(_report, (float uploadProgress, float downloadProgress) =>
            {
                // Create progress string
                string progressString = string.Format("Uploading... {0:D2}%", Mathf.FloorToInt(uploadProgress * 100));
                if (uploadProgress >= 1)
                {
                    progressString += "\nConfirming...";
                }
                if (_presenter != null)
                {
                    float elapsedSeconds = Time.unscaledTime - _timeSubmissionStarted;
                    bool allowAbort = elapsedSeconds >= _presenter.SubmissionTimeOut;
                    _presenter.SetUploadProgress(progressString, allowAbort, OnCancelSubmissionClicked);
                }
            }, (bool success, UserReport submittedReport) =>
            {
                // On success the result's close action closes the form; on failure it shows the
                // form again in state Open with the same report, so the user can edit and send it
                // again.
                _state = State.SubmissionComplete;
                if (_presenter != null)
                {
                    Action closeAction = CloseUserReport;
                    if (!success)
                    {
                        closeAction = () =>
                        {
                            if (_presenter != null)
                            {
                                _presenter.ShowForm();
                            }
                            _state = State.Open;
                        };
                    }
                    _presenter.SetUploadComplete(success, closeAction);
                }
            });
        }

        private void OnCancelSubmissionClicked()
        {
            // Stops the upload in progress through the reporting client.
            UnityUserReporting.CurrentClient.AbortSendingUserReport();
        }

        /// <summary>
        /// Attachments are rebuilt on every submit. Outside the title screen the save files are
        /// added unless in play test mode, and the live character state is serialised as
        /// current_state.json; the log file is added in every case if it exists.
        /// </summary>
        private void AddReportAttachments()
        {
            _report.Attachments.Clear();

            if (!_gameState.TitleScreen)
            {
                if (!_gameState.PlayTestMode)
                {
                    string lineageFolder = _characterService.CurrentCharacter.LineageFolderName;
                    // A leading backslash is stripped, so "\Lineage1" becomes "Lineage1" before it
                    // goes to the repository.
                    if (lineageFolder.StartsWith("\\"))
                    {
                        lineageFolder = lineageFolder.Remove(0, 1);
                    }
                    string spaceSaveName = _characterRepository.GetSaveFileName(true, lineageFolder, false);
                    string spaceSavePath = _characterRepository.GetSaveFileName(true, lineageFolder, true);
                    string settlementSaveName = _characterRepository.GetSaveFileName(false, lineageFolder, false);
                    string settlementSavePath = _characterRepository.GetSaveFileName(false, lineageFolder, true);
                    string snippetName = _characterRepository.GetSnippetFileName(lineageFolder, false);
                    string snippetPath = _characterRepository.GetSnippetFileName(lineageFolder, true);
                    // Each pair is passed as file name and full path, so each attachment is named
                    // after its file and read from that path.
                    AddReportAttachment(spaceSaveName, spaceSavePath, "application/json");
                    AddReportAttachment(settlementSaveName, settlementSavePath, "application/json");
                    AddReportAttachment(snippetName, snippetPath, "application/json");
                }

                // Generated in memory, so this is attached even when no save file exists on disk.
                string currentSaveData = _characterRepository.GenerateRawSaveData(_characterService.CurrentCharacter);
                var currentSaveDataAsBytes = Encoding.UTF8.GetBytes(currentSaveData);
                var currentSaveFilename = "current_state.json";
                _report.Attachments.Add(new UserReportAttachment(currentSaveFilename, currentSaveFilename, "application/json", currentSaveDataAsBytes));
            }

            var logFileName = "output_log.txt";
            // The log is read from the persistent data path.
            var logPath = Application.persistentDataPath + "/" + logFileName;
            AddReportAttachment(logFileName, logPath, "text/plain");
        }

        /// <summary>
        /// Missing files are skipped, and a read that throws is swallowed, which leaves that
        /// attachment out without stopping the submission.
        /// </summary>
        private void AddReportAttachment(string filename, string path, string contentType)
        {
            if (_fileHelper.FileOrDirectoryExists(path))
            {
                try
                {
                    var content = _fileHelper.ReadBinary(path);
                    _report.Attachments.Add(new UserReportAttachment(filename, filename, contentType, content));
                }
                catch (Exception)
                {
                }
            }
        }

        /// <summary>
        /// Builds Platform.Value from the device metadata's Platform and Version joined by a dot,
        /// defaulting to Unknown and 0.0, so Platform "WindowsPlayer" with Version "10" gives
        /// "WindowsPlayer.10"; if a name repeats, the last value wins. The category is added as a
        /// second dimension.
        /// </summary>
        private void AddReportDimensions()
        {
            _report.Dimensions.Clear();

            string deviceName = "Unknown";
            string deviceVersion = "0.0";
            foreach (var metadata in _report.DeviceMetadata)
            {
                if (metadata.Name == "Platform")
                {
                    deviceName = metadata.Value;
                }
                else if (metadata.Name == "Version")
                {
                    deviceVersion = metadata.Value;
                }
            }

            string platformVersionValue = string.Format("{0}.{1}", deviceName, deviceVersion);

            _report.Dimensions.Add(new UserReportNamedValue("Platform.Value", platformVersionValue));
            _report.Dimensions.Add(new UserReportNamedValue("Category", _presenter.ReportCategory));
        }
    }
}
