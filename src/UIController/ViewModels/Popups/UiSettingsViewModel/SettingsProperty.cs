/*
 * Wraps one known setting of type T as a bindable value with two copies. _value is the committed
 * value, and _copyValue is the value shown and edited. While the settings popup is open, edits
 * stay in the copy until the popup's RequestClose either commits them to the settings manager or
 * throws them away. While the popup is closed, each edit is committed at once.
 */
using System.ComponentModel;
using static ApplicationConfiguration.SettingsManager;
using UIController.Base;

namespace UIController.ViewModels.Popups.UiSettingsViewModel {
    public class SettingsProperty<T> : System.ComponentModel.INotifyPropertyChanged
    {
        private readonly KnownProperties _propertyType;
        private T _value;

        private T _copyValue;

        

        public SettingsProperty(KnownProperties typeKnownProperties)
        {
            _propertyType = typeKnownProperties;
            UiSettingsViewModel.Current.RequestClose += CurrentOnRequestClose;
            // The stored object is unboxed straight to T, so it must hold exactly that type; a
            // different type throws InvalidCastException.
            _copyValue = _value = (T)WindowManager.Instance.UIControllerComponent.SettingsManager.GetValue(typeKnownProperties);
        }

        /// <summary>
        /// Called to set settings manually
        /// </summary>
        public void ForceSetSettings()
        {
            // Saves the edited copy without updating _value or clearing IsChanged.
            WindowManager.Instance.UIControllerComponent.SettingsManager.SetValue(_propertyType, Value);
        }

        private void CurrentOnRequestClose(bool isCansel)
        {
            // isCansel true discards the edit by resetting the copy, for example from 7 back to
            // the committed 5; false commits it, so _value becomes 7 and 7 is saved.
            if(isCansel && IsChanged)
            {
                _copyValue = _value;
            }
            else if (IsChanged)
            {
                _value = _copyValue;
                WindowManager.Instance.UIControllerComponent.SettingsManager.SetValue(_propertyType, Value);
            }
            OnPropertyChanged("Value");
            IsChanged = false;
        }

        /// <summary>
        /// Is value changed 
        /// </summary>
        public bool IsChanged { get; private set; }

        public T Value
        {
            get { return _copyValue; }
            set
            {
                // The change flag compares against the committed value, so editing from 5 to 7 and
                // back to 5 leaves IsChanged false.
                IsChanged = _value != null ? !_value.Equals(value) : value != null;
                _copyValue = value;
                if (!UiSettingsViewModel.Current.IsPopupOpened)
                {
                    CurrentOnRequestClose(false);
                }
                OnPropertyChanged("Value");
            }
        }


        #region Implementation of INotifyPropertyChanged

        public event PropertyChangedEventHandler PropertyChanged;

        public virtual void OnPropertyChanged(string propertyName = "Value")
        {
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }

        #endregion
    }
}
