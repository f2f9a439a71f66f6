/*
 * Reads the most recent popup message and its information level from PopupManager once, in the
 * constructor, and exposes them as bindable properties along with a "don't show again" flag. Each
 * property setter raises PropertyChanged, except ItemName's. Closing through
 * ClosePopupWindowCommand masks the message when the flag is selected, then resets PopupManager.
 * The manager is therefore read on creation and written on close.
 */
using System.Windows.Input;
using Common.Enums;
using UIController.Base;
using UIController.ViewModels.Base;
using UIController.UIControllerManagers;
using System.Windows;
using Localization;

using UIController.Converters;
using UIController.UIControllerManagers.PopupManager;
using GalaSoft.MvvmLight.CommandWpf;
using GalaSoft.MvvmLight;
using Common;
using ApplicationDiagnostics;

namespace UIController.ViewModels.Popups
{
    /// <summary>
    /// Shows the last popup message queued in PopupManager, with an optional "don't show again"
    /// choice.
    /// </summary>
    public class PopupViewModel : IvsPopupViewModelBase
    {
        #region Privates
        /// <summary>
        /// These backing fields are public, so writing them directly raises no PropertyChanged;
        /// bound views only update when the properties are set.
        /// </summary>
        public bool _isNotShowAgainVisible;
        public bool _isNotShowAgainSelected;

        public string _messageTranslationID;
        private PopupInformationLevels _informationLevel;

        private readonly ICommand _closePopupWindow;

        private string _itemName;

        #endregion Privates

        #region Constructors

        public PopupViewModel()
        {
            // Created before any early return, so the close command exists even when no message
            // could be read.
            _closePopupWindow = new RelayCommand(ClosePopupWindowCommandExecuted, CanClosePopupWindowCommandExecute);

            string popupMessage = null;
            // Both locals are overwritten by GetLast; these initial values only satisfy definite
            // assignment.
            PopupInformationLevels level = default( PopupInformationLevels );
            // If no message is available, an empty error popup is shown and the option stays
            // hidden.
            if ((PopupManager.Current.GetLast( out popupMessage , out level )) == false)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log( logLevels.Error , "Cannot get last popup message." );        
                MessageTranslationID = "";
                IsNotShowAgainSelected = false;
                IsNotShowAgainVisible = false;
                // Setting Error here also matches the rule below that error popups never show the
                // option.
                InformationLevel = PopupInformationLevels.Error;
                return;
            }

            MessageTranslationID = popupMessage;
            InformationLevel = level;

            // Error messages can never be suppressed; other levels offer the option, unselected by
            // default.
            if (level != PopupInformationLevels.Error)
            {
                IsNotShowAgainVisible = true;
                IsNotShowAgainSelected = false;
            }
            else
            {
                IsNotShowAgainVisible = false;
                IsNotShowAgainSelected = false;
            }
        }

        #endregion Constructors

        #region Publics

        #region Properties

        public bool IsNotShowAgainVisible
        {
            get { return _isNotShowAgainVisible; }
            set
            {
                _isNotShowAgainVisible = value;
                RaisePropertyChanged("IsNotShowAgainVisible");
            }
        }

        public bool IsNotShowAgainSelected
        {
            get { return _isNotShowAgainSelected; }
            set
            {
                _isNotShowAgainSelected = value;
                RaisePropertyChanged("IsNotShowAgainSelected");
            }
        }

        /// <summary>
        /// Unlike the other properties, ItemName raises no change notification, so a binding reads
        /// only the value present when it first evaluates.
        /// </summary>
        public string ItemName
        {
            get { return _itemName; }
            set { _itemName = value; }
        }

        public string MessageTranslationID
        {
            get { return _messageTranslationID; }
            set
            {
                _messageTranslationID = value;
                RaisePropertyChanged("MessageTranslationID");
            }
        }

        public PopupInformationLevels InformationLevel
        {
            get
            {
                return _informationLevel;
            }
            set
            {
                _informationLevel = value;
                RaisePropertyChanged("InformationLevel");
            }
        }

        /// <summary>
        /// CanClosePopupWindowCommandExecute always returns true, so the bound close control is
        /// never disabled.
        /// </summary>
        public ICommand ClosePopupWindowCommand
        {
            get { return _closePopupWindow; }
        }
        #endregion
        #endregion Publics

        #region Privates

        #region Commands

        /// <summary>
        /// Masking must happen before Reset, since MaskLast acts on the last message that Reset
        /// clears.
        /// </summary>
        private void ClosePopupWindowCommandExecuted()
        {
            if (IsNotShowAgainSelected)
            {
                // A failed mask is only logged, and the popup can show again later; closing
                // continues regardless.
                if (!PopupManager.Current.MaskLast())
                {
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "Cannot mask last popup message.");
                }    
            }

            // Reset runs on every close, whether or not masking was requested or succeeded.
            PopupManager.Current.Reset();
        }

        private bool CanClosePopupWindowCommandExecute()
        {
            return true;
        }

        #endregion Commands

        #endregion Privates
    }
}
