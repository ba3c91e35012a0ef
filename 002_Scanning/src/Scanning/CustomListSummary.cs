#region

using System;
using System.Collections.Generic;
using System.Windows.Input;
using VelneRio.ViewModels.Dialogs.CustomList;

#endregion

namespace Scanning {
  internal sealed class CustomListSummary {
    /// <summary>
    /// Subscribers receive the list as currently stored, which may be null or empty, so the
    /// listener has to handle both.
    /// </summary>
    public event Action<List<string>, ShowUrlsType> ShowUrlsRequested;

    public List<string> AddedUrls { get; private set; }

    public List<string> DuplicatedUrls { get; private set; }

    public List<string> WrongUrls { get; private set; }

    public List<string> DeletedUrls { get; private set; }

    public bool HasAdded { get; private set; }

    public bool HasDuplicated { get; private set; }

    public bool HasWrong { get; private set; }

    public bool HasDeleted { get; private set; }

    public string AddedText { get; private set; }

    public string DuplicatedText { get; private set; }

    public string WrongText { get; private set; }

    public string DeletedText { get; private set; }

    public ICommand AddedUrlCommand { get; private set; }

    public ICommand DuplicatedUrlCommand { get; private set; }

    public ICommand WrongUrlCommand { get; private set; }

    public ICommand DeletedUrlCommand { get; private set; }

    /// <summary>
    /// Builds a summary with commands but no lists, so every flag is false and every text is null.
    /// </summary>
    public CustomListSummary() : this(null) {
    }

    public CustomListSummary(AddingResult result) {
      AddedUrlCommand = new RelayCommand(ShowAddedUrls);
      DuplicatedUrlCommand = new RelayCommand(ShowDuplicatedUrls);
      WrongUrlCommand = new RelayCommand(ShowWrongUrls);
      DeletedUrlCommand = new RelayCommand(ShowDeletedUrls);
      // The result's lists map in order to added, duplicated, wrong and deleted.
      if (result != null) {
        SetAddedUrls(result.AddedNewURLs);
        SetDuplicatedUrls(result.DuplicatesURLs);
        SetWrongUrls(result.NotValid);
        SetDeletedUrls(result.DeletedURLs);
      }
    }

    /// <summary>
    /// On a null list only the reference is stored, and HasAdded and AddedText keep their earlier
    /// values. Otherwise the count is formatted with the format string from StringTable.a(9462);
    /// for example, three URLs set HasAdded to true and give the formatted text for 3.
    /// </summary>
    public void SetAddedUrls(List<string> urls) {
      AddedUrls = urls;
      if (AddedUrls == null) {
        return;
      }

      HasAdded = AddedUrls.Count > 0;
      AddedText = AddedUrls.Count.ToString(StringTable.a(9462));
    }

    public void SetDuplicatedUrls(List<string> urls) {
      DuplicatedUrls = urls;
      if (DuplicatedUrls == null) {
        return;
      }

      HasDuplicated = DuplicatedUrls.Count > 0;
      DuplicatedText = DuplicatedUrls.Count.ToString(StringTable.a(9462));
    }

    public void SetWrongUrls(List<string> urls) {
      WrongUrls = urls;
      if (WrongUrls == null) {
        return;
      }

      HasWrong = WrongUrls.Count > 0;
      WrongText = WrongUrls.Count.ToString(StringTable.a(9462));
    }

    public void SetDeletedUrls(List<string> urls) {
      DeletedUrls = urls;
      if (DeletedUrls == null) {
        return;
      }

      HasDeleted = DeletedUrls.Count > 0;
      DeletedText = DeletedUrls.Count.ToString(StringTable.a(9462));
    }

    /// <summary>
    /// The command parameter is ignored; the four Show methods differ only in which list and
    /// ShowUrlsType they pass.
    /// </summary>
    private void ShowAddedUrls(object parameter) {
      ShowUrlsRequested?.Invoke(AddedUrls, ShowUrlsType.Added);
    }

    private void ShowDuplicatedUrls(object parameter) {
      ShowUrlsRequested?.Invoke(DuplicatedUrls, ShowUrlsType.Duplicated);
    }

    private void ShowWrongUrls(object parameter) {
      ShowUrlsRequested?.Invoke(WrongUrls, ShowUrlsType.Wrong);
    }

    private void ShowDeletedUrls(object parameter) {
      ShowUrlsRequested?.Invoke(DeletedUrls, ShowUrlsType.Deleted);
    }
  }
}
