/*
 * Contract for the feedback form's view: the report's category, one-character category identifier
 * and description, the submit button and submission timeout, and the steps from showing it with a
 * screenshot through upload progress to completion.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

namespace Skyless.Assets.Code.Skyless.UI.Presenters
{
    public interface IUserReportPresenter
    {
        Button SubmitButton { get; }
        string ReportCategory { get; }
        char ReportCategoryIdentifier { get; }
        string ReportDescription { get; }
        float SubmissionTimeOut { get; }
        void Initialise();
        void PreShow();
        void Show(Texture2D screenshot, Action onReportClosed);
        void ShowForm();
        void Hide();
        void SetUploadProgress(string progress, bool timedOut, Action onCancelClicked);
        void SetUploadComplete(bool success, Action callback);
    }
}
