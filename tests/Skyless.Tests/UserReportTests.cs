/*
 * Exercises the user report form that F8 opens. Opening pauses the game and remembers its state,
 * and the next frames capture screenshots and then enable submit. Submitting uploads the report,
 * which is written as JSON into the UserReports folder under the data path. Closing restores the
 * earlier time scale, pause, gamepad and selection state. Sent reads and deletes that single file,
 * so each check sees only its own report. Other tests cover category choice, the character count,
 * failure, cancel and retry, blocking a second report while one is open, and which files are
 * attached in play-test mode or on the title screen.
 */
using System.IO;
using System.Linq;
using System.Text.Json;
using Skyless.Assets.Code.Skyless.Game.Services;
using Skyless.Assets.Code.Skyless.UI.Interfaces;
using Skyless.Assets.Code.Skyless.UI.Presenters;
using TMPro;
using Unity.Cloud.UserReporting.Plugin;
using UnityEngine;
using UnityEngine.EventSystems;
using Xunit;

namespace Skyless.Tests
{
    public class UserReportTests : UITest
    {
        private readonly IGameState _state;
        private readonly UserReportPresenter _form;

        public UserReportTests()
        {
            _state = Get<IGameState>();
            // The controller is initialised before any key is pressed; the presenter is then found
            // under the UI root.
            Get<IUserReportController>().Initialise();
            _form = UIRoot.GetComponentInChildren<UserReportPresenter>();
        }

        /// <summary>Presses a key for a frame, then runs two more (the screenshots, the report).</summary>
        private static void Press(KeyCode key) => GameTest.Press(key, 2 / 60f);

        private static void Click(Component target) => Host.Click(target.gameObject);

        /// <summary>
        /// The cancel test shows this folder does not exist until a report is actually sent.
        /// </summary>
        private string Folder => DataPath + "/UserReports";

        /// <summary>The one report sent, taken out of the folder.</summary>
        private JsonElement Sent()
        {
            // Single throws unless exactly one report file is present. Deleting the file keeps the
            // next Sent call from seeing this report. Clone lets the element be used independently
            // of the parsed document.
            var file = Directory.GetFiles(Folder).Single();
            var report = JsonDocument.Parse(File.ReadAllText(file)).RootElement.Clone();
            File.Delete(file);
            return report;
        }

        [Fact]
        public void F8OpensTheFormPausedAndSubmitSendsTheFilledReportThenCloses()
        {
            var selected = new GameObject("Chart");
            EventSystem.current.SetSelectedGameObject(selected);
            // The key is held for one frame. After that frame time is stopped and both the pause
            // and feedback flags are set.
            Host.PressKey(KeyCode.F8);
            Host.Step();
            Host.ReleaseKey(KeyCode.F8);
            Assert.Equal((0f, true, true), (Time.timeScale, _state.GamePaused.Value, _state.InFeedbackMenu.Value));

            // The next frame fills the 512-wide screenshot preview, but submit stays disabled
            // until the frame after.
            Host.Step();
            Assert.Equal(512, _form.ScreenshotPreview.sprite.texture.width);
            Assert.False(_form.SubmitButton.interactable);
            Host.Step();
            Assert.True(_form.SubmitButton.interactable);

            Click(_form.CategoryDropdown);
            Host.Step();
            // Child 2 of the list content shows Categories[1]; choosing it sets the caption to
            // "Feedback".
            var item = _form.CategoryDropdown.transform.Find("Dropdown List/Viewport/Content").GetChild(2);
            Assert.Equal(_form.Categories[1].Description, item.GetComponentInChildren<TextMeshProUGUI>().text);
            Click(item);
            Host.Step();
            Assert.Equal("Feedback", _form.CategoryDropdown.captionText.text);
            // The counter uses the untrimmed text, so the two spaces are counted: 19 characters.
            _form.DescriptionInput.text = " The lamp flickers ";
            Assert.Equal("19 / 1200", _form.CharacterLimitText.text);

            // One frame after submit the progress reads 25%. After a tenth of a second the report
            // file exists.
            Click(_form.SubmitButton);
            Host.Step();
            Assert.Equal("Uploading... 25%", _form.ProgressionText.text);
            Host.Run(0.1f);
            var report = Sent();
            var fields = report.GetProperty("Fields");
            // The summary is the category letter plus the trimmed description. The first field is
            // the category, and the second is the trimmed description after a newline.
            Assert.Equal(("F: The lamp flickers", "Feedback", "\nThe lamp flickers"),
                (report.GetProperty("Summary").GetString(), fields[0].GetProperty("Value").GetString(), fields[1].GetProperty("Value").GetString()));

            // Dismissing the success panel restores time scale 1, clears both flags, reselects the
            // object selected before F8, and hides the blocker and the panel.
            Click(_form.SubmissionSuccessButton);
            Assert.Equal((1f, false, false), (Time.timeScale, _state.GamePaused.Value, _state.InFeedbackMenu.Value));
            Assert.Same(selected, EventSystem.current.currentSelectedGameObject);
            Assert.False(_form.BackgroundBlocker.activeSelf || _form.SubmissionSuccessPanel.activeSelf);
            Assert.Empty(Host.Errors);
        }

        [Fact]
        public void AFailedOrCancelledSendReturnsToTheFilledFormAndARetrySendsItOnce()
        {
            // FailNextSend makes the first send fail. Dismissing the failure returns to the form
            // with its text intact.
            UnityUserReporting.FailNextSend = true;
            Press(KeyCode.F8);
            _form.DescriptionInput.text = new string('a', 100);
            Click(_form.SubmitButton);
            Host.Run(0.1f);
            Click(_form.SubmissionFailureButton);
            Assert.True(_form.FormRoot.activeInHierarchy);

            // After Host.Run(9f, 3f) the cancel button is still disabled; one more 3-second step
            // precedes the cancel. Cancelling leaves no report folder, and dismissing the failure
            // returns to the form.
            Click(_form.SubmitButton);
            Host.Run(9f, 3f);
            Assert.False(_form.SubmissionCancelButton.interactable);
            Host.Step(3f);
            Click(_form.SubmissionCancelButton);
            Host.Step();
            Assert.False(Directory.Exists(Folder));
            Click(_form.SubmissionFailureButton);

            Click(_form.SubmitButton);
            Host.Run(0.1f);
            var report = Sent();
            // The 100-character description is cut to 60 characters plus an ellipsis, after the
            // "B: " prefix.
            Assert.Equal("B: " + new string('a', 60) + "…", report.GetProperty("Summary").GetString());
            // Only the retry is written, with two fields, two dimensions and one attachment.
            Assert.Equal((2, 2, 1), (report.GetProperty("Fields").GetArrayLength(), report.GetProperty("Dimensions").GetArrayLength(),
                report.GetProperty("Attachments").GetArrayLength()));
        }

        [Fact]
        public void ClosingPutsBackWhatItFoundAndNoSecondReportOpensMeanwhile()
        {
            (_state.GamePaused.Value, Time.timeScale, _state.GamepadActive.Value) = (true, 0.5f, true);
            // Opening saves time scale 0.5, pause true and gamepad true, and turns gamepad mode
            // off while the form is open.
            Press(KeyCode.F8);
            Assert.False(_state.GamepadActive.Value);
            _form.DescriptionInput.text = "Draft";
            // A second F8 and a direct TryOpenNewReport while the form is open leave the draft
            // unchanged.
            Press(KeyCode.F8);
            Get<IUserReportController>().TryOpenNewReport(null);
            Host.Run(0.1f);
            Assert.Equal("Draft", _form.DescriptionInput.text);

            // Escape closes the form and puts back the saved values, including GamepadActive true;
            // F8 then reopens it.
            Press(KeyCode.Escape);
            Assert.Equal((0.5f, true, true, false), (Time.timeScale, _state.GamePaused.Value, _state.GamepadActive.Value, _form.MainPanel.activeSelf));
            Press(KeyCode.F8);
            Assert.True(_form.MainPanel.activeSelf);

            // Closed before its report is made, the form opens again.
            Click(_form.CloseButton);
            // F8 right after closing opens a form whose report is not ready yet, so submit is
            // disabled. Closing that form too must not stop the next F8 from opening one.
            Host.PressKey(KeyCode.F8);
            Host.Step();
            Host.ReleaseKey(KeyCode.F8);
            Host.Step();
            Assert.False(_form.SubmitButton.interactable);
            Click(_form.CloseButton);
            Host.Run(0.1f);
            Press(KeyCode.F8);
            Assert.True(_form.MainPanel.activeSelf);
        }

        [Fact]
        public void SaveFilesAreAttachedOutsidePlayTestModeAndNoneOnTheTitleScreen()
        {
            // A save and a log file are created first. Attached runs a full open, submit and
            // success cycle and returns the attached file names in order.
            Get<ICharacterService>().Save(true);
            File.WriteAllText(DataPath + "/output_log.txt", "log");
            string[] Attached()
            {
                Press(KeyCode.F8);
                Click(_form.SubmitButton);
                Host.Run(0.1f);
                Click(_form.SubmissionSuccessButton);
                return Sent().GetProperty("Attachments").EnumerateArray().Select(a => Path.GetFileName(a.GetProperty("Name").GetString())).ToArray();
            }

            // Normally both save files, the current state and the log are attached. Play-test mode
            // drops the two save files, and the title screen leaves only the log.
            Assert.Equal(new[] { "space.json", "snippet.json", "current_state.json", "output_log.txt" }, Attached());
            _state.PlayTestMode = true;
            Assert.Equal(new[] { "current_state.json", "output_log.txt" }, Attached());
            _state.TitleScreen = true;
            Assert.Equal(new[] { "output_log.txt" }, Attached());
        }
    }
}
