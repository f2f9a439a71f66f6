/*
 * Runs the startup popup in which the user picks a user class and, if that user needs one, types a
 * password. NewUser holds the selected class as its integer value. It starts from the last startup
 * user in the settings, and GetUser maps it to an entry of the user manager's AvailableUsers.
 * WithoutPassword asks the user manager whether that user may be switched to without a password,
 * and this decides both whether OK is allowed and which change call is made. On success the popup
 * closes and the chosen class is saved as the next default. On failure a wrong-password warning is
 * shown and the popup stays open.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using ApplicationDiagnostics;
using Common.Enums;
using Common.PopupManager;
using GalaSoft.MvvmLight.CommandWpf;
using UIController.Base;
using UIController.ViewModels.Base;
using static ApplicationConfiguration.SettingsManager;
using BaseInterfaces.Enums;

namespace UIController.ViewModels.Popups
{
    /// <summary>
    /// The view model of popup used to enter password for startup.
    /// </summary>
    public class StartupEnterPasswordViewModel : IvsPopupViewModelBase
    {
        private ICommand _okCommand;
        private ICommand _passwordChangeCommand;
        private ICommand _keyDownCommand;
        private string _password;
        private int _newUser;

        /// <summary>
        /// Initializes a new instance of the <see cref="StartupEnterPasswordViewModel"/> class.
        /// </summary>
        public StartupEnterPasswordViewModel()
        {
            // A failed subscription is only logged, and construction goes on; the popup can still
            // run, but messages sent through the popup manager may not reach it.
            if (!UIController.UIControllerManagers.PopupManager.PopupManager.Current.Subscribe(this))
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "Cannot subscribe popup manager client.");
            //default user - last startup user
            NewUser = (int) WindowManager.Instance.UIControllerComponent.SettingsManager.GetValue(KnownProperties.LastStartupUser);
        }

        /// <summary>
        /// Gets or sets the new user.
        /// </summary>
        /// <value>The new user.</value>
        public int NewUser
        {
            get { return _newUser; }
            set { 
                _newUser = value;
                // Changing the selected user changes whether a password is needed, so the view is
                // told to re-read WithoutPassword.
                RaisePropertyChanged("WithoutPassword");
            }
        }

        /// <summary>
        /// Gets the result of changing user.
        /// </summary>
        /// <value>The result.</value>
        public bool Result { get; private set; }

        public bool WithoutPassword
        {
            get
            {
                return WindowManager.Instance.UIControllerComponent.Managers.UserManager.CanChangeCurrentUserNoPasswordRequired(GetUser());
            }
        }

        /// <summary>
        /// Gets the possible users.
        /// </summary>
        /// <value>The possible users.</value>
        public Dictionary<int, string> UsersSource
        {
            // A new dictionary is built on each read, with every UserClassTypesEnum value as the
            // key and its name as the display text.
            get { return Enum.GetValues(typeof(UserClassTypesEnum)).Cast<UserClassTypesEnum>().ToDictionary(item => (int)item, item=>item.ToString()); }
        }

        /// <summary>
        /// Gets ok command.
        /// </summary>
        /// <value>The ok command.</value>
        public ICommand OkCommand
        {
            get { return _okCommand ?? (_okCommand = new RelayCommand(OkCommandExecuted, OkCommandCanExecuted)); }
        }

        /// <summary>
        /// Gets password change command.
        /// </summary>
        /// <value>The password change command.</value>
        public ICommand PasswordChangeCommand
        {
            get
            {
                return _passwordChangeCommand ??
                       (_passwordChangeCommand = new RelayCommand<RoutedEventArgs>(PasswordChangeCommandExecuted));
            }
        }

        /// <summary>
        /// Gets key down command.
        /// </summary>
        /// <value>The key down command.</value>
        public ICommand KeyDownCommand
        {
            get
            {
                return _keyDownCommand ?? (_keyDownCommand = new RelayCommand<KeyEventArgs>(KeyDownCommandExecuted));
            }
        }

        private void KeyDownCommandExecuted(KeyEventArgs obj)
        {
            // Pressing Return runs the OK action directly, so it does not go through
            // OkCommandCanExecuted.
            if (obj.Key == Key.Return)
            {
                OkCommandExecuted();
            }
        }

        private void PasswordChangeCommandExecuted(RoutedEventArgs obj)
        {
            // The password is copied from the PasswordBox that raised the event, since a
            // PasswordBox password cannot be bound.
            var passwordBox = obj.OriginalSource as PasswordBox;
            if(passwordBox != null)
                _password = passwordBox.Password;
        }

       

        private void OkCommandExecuted()
        {
            // GetUser returns null when no available user has the selected type.
            var user = GetUser();
             
            if (WithoutPassword)
            {
                // WithoutPassword is read again here, so the choice of call matches the user
                // selected at the moment OK is pressed.
                Result = WindowManager.Instance.UIControllerComponent.Managers.UserManager.ChangeCurrentUserNoPasswordRequired(user);
            }
            else
            {
                Result = WindowManager.Instance.UIControllerComponent.Managers.UserManager.ChangeCurrentUser(user, _password);
            }
            if (!Result)
            {
                ShowPopupMessage(new PopupManagerClientPopupEventArgs
                                     {
                                         InformationLevel = PopupInformationLevels.Warning,
                                         InformationId = "PopupMessage.WrongPassword"
                                     });
            }
            else
            {
                if (Result)
                {
                    ClosePopup(false);
                    // The user is saved only after a successful change, so a failed attempt leaves
                    // the stored default as it was.
                    WindowManager.Instance.UIControllerComponent.SettingsManager.SetValue(KnownProperties.LastStartupUser,(int)user.Type);
                }
            }
        }

        private BaseInterfaces.IUser GetUser()
        {
            return
                WindowManager.Instance.UIControllerComponent.Managers.UserManager.AvailableUsers.FirstOrDefault(
                    user => (int)user.Type == NewUser);
        }

        /// <summary>
        /// OK is enabled once any password has been typed, or when the selected user needs no
        /// password.
        /// </summary>
        private bool OkCommandCanExecuted()
        {
            return !string.IsNullOrEmpty(_password) || WithoutPassword;
        }

        /// <summary>
        /// Gets map from popup information identifiers to translation identifiers.
        /// </summary>
        /// <returns>Returns map from popup information identifiers to translation identifiers.</returns>
        public override IDictionary<string, string> GetPopupInformationIDsTranslationIDsDictionary()
        {
            // The warning raised in OkCommandExecuted uses this same key, and the map gives its
            // translation ID.
            return new Dictionary<string, string>
                       {
                           {"PopupMessage.WrongPassword", "PopupMessage.WrongPassword"}
                       };
        }
    }
}
