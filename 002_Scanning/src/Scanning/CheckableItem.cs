#region

#endregion

namespace Scanning {
  /// <summary>
  /// Wraps a reference-type item with a bindable checked state for checkbox lists.
  /// </summary>
  internal sealed class CheckableItem<T> : ObservableViewModel where T : class {
    private bool _isChecked;
    private T _item;

    public bool IsChecked {
      get => _isChecked;
      set => SetProperty(ref _isChecked, value, nameof(IsChecked), null);
    }

    public T Item {
      get => _item;
      set => SetProperty(ref _item, value, nameof(Item), null);
    }
  }
}
