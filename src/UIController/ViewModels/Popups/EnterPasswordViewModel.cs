/*
 * Backs a popup that switches the current user to NewUser after the password is entered.
 * PasswordChangeCommand copies the PasswordBox text into _password. OkCommand runs the switch when
 * that text is non-empty, and KeyDownCommand runs it on Enter. Before switching, it asks the user
 * task manager whether the switch needs a task reset. If so, it asks the user to confirm and goes
 * back to startup first. A rejected password shows a warning and keeps the popup open. Success
 * closes it and saves the new user's type as the last startup user.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common.Enums;
using Common.PopupManager;
using GalaSoft.MvvmLight.CommandWpf;
using Managers.Exceptions;
using BaseInterfaces;
using UIController.Base;
using UIController.UIControllerManagers.PopupManager;
using UIController.ViewModels.Base;

namespace UIController.ViewModels.Popups
{
    public class EnterPasswordViewModel : IvsPopupViewModelBase
    {
        private ICommand _okCommand;
        private ICommand _passwordChangeCommand;
        private ICommand _keyDownCommand;
        private string _password;

        public EnterPasswordViewModel()
        {
            // A failed subscription is only logged. ShowPopupMessage below relies on it.
            if (!PopupManager.Current.Subscribe(this))
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Cannot subscribe popup manager client.");
        }

        //Properties
        public IUser NewUser { get; set; }

        #region Commands

        public ICommand OkCommand
        {
            get
            {
                return _okCommand ?? (_okCommand = new RelayCommand(OkCommandExecuted, OkCommandCanExecuted));
            }
        }

        public ICommand PasswordChangeCommand
        {
            get
            {
                return _passwordChangeCommand ?? (_passwordChangeCommand = new RelayCommand<RoutedEventArgs>(PasswordChangeCommandExecuted));
            }
        }

        public ICommand KeyDownCommand
        {
            get { return _keyDownCommand ?? (_keyDownCommand = new RelayCommand<KeyEventArgs>(KeyDownCommandExecuted)); }
        }

        #endregion

        #region handling view

        private void KeyDownCommandExecuted(KeyEventArgs obj)
        {
            // Calls OkCommandExecuted directly, so Enter skips OkCommandCanExecuted and runs even
            // with an empty password.
            if (obj.Key == Key.Enter)
                OkCommandExecuted();
        }

        private void PasswordChangeCommandExecuted(RoutedEventArgs obj)
        {
            var row = obj.OriginalSource as PasswordBox;
            // Events from sources other than a PasswordBox are ignored, and the last stored
            // password is kept.
            if (row != null)
                _password = row.Password;
        }

        #endregion

        //Methods

        #region private methods

        private void OkCommandExecuted()
        {
            bool taskResetNeeding = false;
            // NewUser must be set before OK runs, because it is passed to both the task manager
            // and the user manager.
            if (!WindowManager.Instance.UIControllerComponent.Managers.UserTaskManager.CanChangeToUserWithoutReset(NewUser))
            {
                taskResetNeeding = true;
                // Answering No cancels the whole switch. The popup stays open and nothing is
                // changed.
                if (WindowManager.Instance.ShowMessageBox(
                        WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.TaskResetRequest", "Text"),
                        "",
                        MessageBoxButton.YesNo) ==
                    MessageBoxResult.No)
                    return;
            }
            if(taskResetNeeding)
            {
                try
                {
                    // GoToStartup(true) runs before the password is checked. A wrong password
                    // therefore still leaves the application at startup.
                    WindowManager.Instance.GoToStartup(true);
                }
                catch (Exception ex)
                {
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, ex.ToString());

                    // If going to startup fails, the error is logged and the user is not switched.
                    return;
                }
            }
            // A false result is the only case reported as a wrong password.
            bool returnValue = WindowManager.Instance.UIControllerComponent.Managers.UserManager.ChangeCurrentUser(NewUser, _password);
            if (!returnValue)
            {
                ShowPopupMessage(new PopupManagerClientPopupEventArgs { InformationLevel = PopupInformationLevels.Warning, InformationId = "PopupMessage.WrongPassword" });
                return;
            }
            if(returnValue)
            {
                ClosePopup(true);
                // The setting is written after the popup closes. It stores the numeric value of
                // NewUser.Type, not a user name.
                WindowManager.Instance.UIControllerComponent.SettingsManager.SetValue(ApplicationConfiguration.SettingsManager.KnownProperties.LastStartupUser, (int)NewUser.Type);
            }

        }

        private bool OkCommandCanExecuted()
        {
            // Null or empty text disables OK.
            return !String.IsNullOrEmpty(_password);
        }

        public override IDictionary<string, string> GetPopupInformationIDsTranslationIDsDictionary()
        {
            return new Dictionary<string, string>
                {
                    { "PopupMessage.WrongPassword", "PopupMessage.WrongPassword" }
                };
        }
        #endregion
    }
}
