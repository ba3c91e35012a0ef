#region

using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using VelneRio.Properties;
using VelneRio.Views.Dialogs.CustomList;
using Scanning;

#endregion

namespace VelneRio.ViewModels.Dialogs.CustomList {
  internal sealed class CustomListTaskManager : DialogViewModel2 {
    private readonly string _workingMessage;
    private string _finishMessage;
    private bool _isWorking;
    private bool _isError;
    private bool _hasResult;
    private string _message;
    private CustomListSummary _statusBar;

    public Task WorkTask { get; private set; }

    /// <summary>
    /// With this constructor both messages are null, so Message is null while working and the Ready
    /// text is used when the job is done.
    /// </summary>
    public CustomListTaskManager() {
    }

    public CustomListTaskManager(string workingMessage, string finishMessage) {
      _workingMessage = workingMessage;
      _finishMessage = finishMessage;
    }

    /// <summary>
    /// Hides the base method and is async void, so callers cannot await it; exceptions from the job
    /// are caught here instead of being returned. WorkTask exposes the running task.
    /// </summary>
    public new async void RunOnUiThread(Action action) {
      IsWorking = true;
      Message = _workingMessage;
      WorkTask = Task.Factory.StartNew(action);
      try {
        await WorkTask;
      } catch (Exception e) {
        ExecuteWithErrorMessage(() => e.Message);
      }
      // Runs after a failed job too, so IsWorking is always cleared.
      base.RunOnUiThread(OnWorkFinished);
    }

    public bool IsWorking {
      get => _isWorking;
      private set => SetProperty(ref _isWorking, value, nameof(IsWorking), OnIsWorkingChanged);
    }

    public bool IsError {
      get => _isError;
      private set => SetProperty(ref _isError, value, nameof(IsError), null);
    }

    public bool HasResult {
      get => _hasResult;
      private set => SetProperty(ref _hasResult, value, nameof(HasResult), null);
    }

    public string Message {
      get => _message;
      private set => SetProperty(ref _message, value, nameof(Message), null);
    }

    public CustomListSummary StatusBar {
      get => _statusBar;
      private set => SetProperty(ref _statusBar, value, nameof(StatusBar), null);
    }

    public void ExecuteWithErrorMessage(Func<string> errorMessage) {
      base.RunOnUiThread(() => {
        IsError = true;
        Message = errorMessage();
      });
    }

    public void BindStatusBar(CustomListSummary statusBar) {
      base.RunOnUiThread(() => {
        HasResult = true;
        StatusBar = statusBar;
        StatusBar.ShowUrlsRequested += ShowUrls;
      });
    }

    /// <summary>
    /// Clearing the finish message makes OnWorkFinished show the Ready text instead; this hides the
    /// base method rather than calling it.
    /// </summary>
    public new void RequestClosePreloader() {
      _finishMessage = null;
    }

    private void ShowUrls(List<string> urls, ShowUrlsType showUrlsType) {
      // Empty or missing lists open no dialog, which also keeps Initialize from throwing on null.
      if (urls == null || urls.Count == 0) {
        return;
      }

      var model = ServiceLocator.Resolve<ShowUrlsDialogModel>();
      model.Initialize(urls, showUrlsType);
      ShowDialog(new ShowURLsCustomListDialog(model), false);
    }

    private void OnWorkFinished() {
      IsWorking = false;
      if (IsError) {
        return;
      }

      if (string.IsNullOrEmpty(_finishMessage)) {
        Message = Resources.CustomList_StatusBar_Status_TextBlock_Ready;
      } else {
        Message = _finishMessage;
      }
    }

    private void OnIsWorkingChanged(bool isWorking) {
      base.RunDefaultAction();
    }
  }
}
