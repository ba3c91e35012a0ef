#region

#endregion

namespace Scanning {
  /// <summary>
  /// A bindable item with a title; ToString returns the title so list controls show it without a
  /// template.
  /// </summary>
  internal class TitledItem<T> : ObservableViewModel {
    private string _title;
    private T _item;

    public string Title {
      get => _title;
      set => SetProperty(ref _title, value, nameof(Title), null);
    }

    public T Item {
      get => _item;
      set => SetProperty(ref _item, value, nameof(Item), null);
    }

    public override string ToString() {
      return Title;
    }
  }
}
