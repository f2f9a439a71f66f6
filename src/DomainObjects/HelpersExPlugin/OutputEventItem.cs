/*
 * Represents a checkable output event entry that carries an arbitrary item, an IEvent and a
 * FildbusContextTranslateId and FildbusContextKey pair, with change notifications for bindings.
 */
using Common.Interfaces.DomainObjects;
using DomainObjects.Helpers;
using UIController.Helpers;

namespace DomainObjects.HelpersExPlugin {
  public class OutputEventItem:NotifyPropertyChangedBase, IOutputEventItem {
    public event System.EventHandler IsCheckedChanged;

    private bool _isChecked;
    public bool IsChecked {
      get {return _isChecked;}
      set {
        // Setting the current value again is ignored, so listeners see only real toggles, and
        // IsCheckedChanged fires before PropertyChanged.
        if (_isChecked == value) return;
        _isChecked = value;
        IsCheckedChanged?.Invoke(this, System.EventArgs.Empty);
       RaisePropertyChanged("IsChecked");
      }
    }

    private object _item;
    public object Item {
      get {return _item;}
      set {
        _item = value;
        RaisePropertyChanged("Item");
      }
    }

    private IEvent _event;
    /// <summary>
    /// Unlike IsChecked, this setter and the setters after it raise PropertyChanged on every
    /// assignment, even when the value does not change.
    /// </summary>
    public IEvent Event {
      get {return _event;}
      set {
        _event = value;
        RaisePropertyChanged("Event");
        }
    }

    private string _fildbusContextTranslateId;
    public string FildbusContextTranslateId {
      get {return _fildbusContextTranslateId;}
      set {
        _fildbusContextTranslateId = value;
        RaisePropertyChanged("FildbusContextTranslateId");
        }
    }

    private int _fildbusContextKey;
    public int FildbusContextKey {
      get {return _fildbusContextKey;}
      set {
        _fildbusContextKey = value;
        RaisePropertyChanged("FildbusContextKey");
        }
    }

    private bool _isEnabled;
    public bool IsEnabled {
      get {return _isEnabled;}
      set {
        _isEnabled = value;
        RaisePropertyChanged("IsEnabled");
        }
    }
  }
}
