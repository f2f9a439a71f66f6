/*
 * Backs a password-change popup. The view reports edits to each password box through
 * PasswordChangeCommand. The box named "Password" fills the new password and any other box fills
 * the confirmation. OkCommand is enabled once both are non-empty. It then either asks the user
 * manager to change the current user's password or, if the two entries differ, shows a warning and
 * leaves the popup open.
 */
using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common.Enums;
using Common.PopupManager;
using DomainObjectsInterfaces;
using GalaSoft.MvvmLight.CommandWpf;
using Managers;
using UIController.Base;
using UIController.UIControllerManagers.PopupManager;
using UIController.ViewModels.Base;

namespace UIController.ViewModels.Popups
{
    public class ChangePasswordViewModel : IvsPopupViewModelBase
    {
        private ICommand _okCommand;
        private ICommand _passwordChangeCommand;
        private string _password;
        private string _confrmPassword;

        public ChangePasswordViewModel()
        {
            // A failed subscription is only logged, and construction goes on. The popup-message
            // calls below go through this popup manager.
            if (!PopupManager.Current.Subscribe(this))
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Cannot subscribe popup manager client.");
        }

        #region Commands Properties

        public ICommand OkCommand
        {
            get
            {
                // Created on first read and then reused. RelayCommand asks OkCommandCanExecuted
                // whether the button is enabled.
                return _okCommand ?? (_okCommand = new RelayCommand(OkCommandExecuted, OkCommandCanExecuted));
            }
        }

        public ICommand PasswordChangeCommand
        {
            get { return _passwordChangeCommand ?? (_passwordChangeCommand = new RelayCommand<RoutedEventArgs>(PasswordChangeCommandExecuted)); }
        }

        #endregion

        #region Handle Controls

        private void PasswordChangeCommandExecuted(RoutedEventArgs obj)
        {
            // Any box whose Name is not "Password" is taken as the confirmation box.
            var row = obj.OriginalSource as PasswordBox;
            if (row.Name == "Password")
                _password = row.Password;
            else
                _confrmPassword = row.Password;
        }
       
        #endregion

        //Methods

        #region private methods

        private void OkCommandExecuted()
        {
            // Ordinal string equality, so case and spaces count. For example, "Abc" and "abc " do
            // not match.
            if (_password == _confrmPassword)
            {
                // The popup closes as not confirmed even when the change succeeds. A failure only
                // adds a warning before the close.
                if (!WindowManager.Instance.UIControllerComponent.Managers.UserManager.ChangePasswordForUser(WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser, _password))
                    ShowPopupMessage(new PopupManagerClientPopupEventArgs { InformationLevel = PopupInformationLevels.Warning, InformationId = "PopupMessage.CannotChangeCurrentUserPassword" });
                ClosePopup(false);
            }
            else
                ShowPopupMessage(new PopupManagerClientPopupEventArgs { InformationLevel = PopupInformationLevels.Warning, InformationId = "PopupMessage.WrongChangePassword" });
        }

        private bool OkCommandCanExecuted()
        {
            // Both fields start null, so OK stays disabled until both boxes have had input.
            return !string.IsNullOrEmpty(_password) && !string.IsNullOrEmpty(_confrmPassword);
        }

        /// <summary>
        /// Maps popup information IDs to translation IDs. Here both IDs are the same string.
        /// </summary>
        public override IDictionary<string, string> GetPopupInformationIDsTranslationIDsDictionary()
        {
            return new Dictionary<string, string>
                {
                    { "PopupMessage.WrongChangePassword", "PopupMessage.WrongChangePassword" }
                };
        }
        #endregion
    }
}
