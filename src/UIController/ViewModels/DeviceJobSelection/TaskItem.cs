/*
 * Represents a bindable task entry with a command, its parameter, a translation id, a description
 * and a collection of user class ids. Setting the command, translation id or description raises a
 * change notification with the property name, so bound views refresh.
 */
using System.Collections.ObjectModel;
using UIController.Helpers;
using System.Windows.Input;

namespace UIController.ViewModels.DeviceJobSelection
{
  /// <summary>
  /// class for managing complicated Task Items
  /// </summary>
    public class TaskItem : NotifyPropertyChangedBase
    {
        #region Data Members

        private ICommand _taskCommand;
        private string _translationId;
        private string _description;

        #endregion
 
        public TaskItem()
        {
          
            // Starts as an empty collection so callers can add ids without a null check. Replacing
            // it through its setter, like setting CommandParameter, raises no notification.
            UserClasses = new ObservableCollection<int>();
          
        }
        public ObservableCollection<int> UserClasses { get; set; }

        public ICommand TaskCommand{get
            {
                return _taskCommand;
            } 
            set
            {
                _taskCommand = value;
                RaisePropertyChanged("TaskCommand");
            }}

        public string CommandParameter { get; set; }
        public string TranslationId
        {
            get
            {
                return _translationId;
            }
            set
            {
                _translationId = value;
                RaisePropertyChanged("TranslationId");
            }
        }
        public string Description
        {
            get
            {
                return _description;
            }
            set
            {
                _description = value;
                RaisePropertyChanged("Description");
            }
        }
    }
}
