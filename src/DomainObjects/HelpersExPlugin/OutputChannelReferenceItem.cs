/*
 * Represents a checkable entry that ties a parameter id and an arbitrary item to an output channel
 * reference, so that bindings get change notifications for Item, ChannelReference and IsChecked.
 */
using Common.Interfaces.DomainObjects;
using DomainObjects.Helpers;
using UIController.Helpers;

namespace DomainObjects.HelpersExPlugin {
  public class OutputChannelReferenceItem:NotifyPropertyChangedBase, IOutputChannelReferenceItem {
    public event System.EventHandler IsCheckedChanged;

    /// <summary>
    /// ParamId and IsEnabled are auto-properties and raise no change notification.
    /// </summary>
    public int ParamId {get;set;}

    public bool IsEnabled {get;set;}

    private bool _isChecked;
    public bool IsChecked {
      get {return _isChecked;}
      set {
        // Setting the current value again raises nothing, and on a real change IsCheckedChanged
        // fires before PropertyChanged.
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

    private IOutputChannelReferenceType _channelReference;
    public IOutputChannelReferenceType ChannelReference {
      get {return _channelReference;}
      set {
        _channelReference = value;
        RaisePropertyChanged("ChannelReference");
        }
    }
  }
}
