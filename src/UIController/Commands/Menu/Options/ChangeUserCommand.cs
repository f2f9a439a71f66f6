using System;
using System.Collections.Generic;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common.Enums;
using Common.PopupManager;
using Managers;
using UIController.Base;
using UIController.WindowsInterfaces;
using UIController.UIControllerManagers.PopupManager;

namespace UIController.Commands.Menu.Options
{
    /// <summary>
    /// Command to change current user.
    /// </summary>
    public class ChangeUserCommand : BaseUserCommand, IPopupManagerClient
    {
        /// <summary>
        /// Notifies a new popup event.
        /// </summary>
        public event EventHandler<PopupManagerClientPopupEventArgs> PopupEvent;

        /// <summary>
        /// Initializes a new instance of the ChangeUserCommand class.
        /// </summary>
        public ChangeUserCommand()
        {
            // A failed subscribe is only logged; the command still works, but its PopupEvent may
            // have no listener.
            if (!PopupManager.Current.Subscribe(this))
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(
                    ApplicationDiagnostics.logLevels.Error, "Cannot subscribe popup manager client.");
            }
        }

        /// <summary>
        /// Concrete class custom dispose method.
        /// </summary>
        protected override void concreteClassCustomDispose()
        {
            if (!PopupManager.Current.Unsubscribe(this))
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(
                    ApplicationDiagnostics.logLevels.Error, "Cannot unsubscribe popup manager client.");
            }
        }

        /// <summary>
        /// Returns the required user level to execute a concrete command.
        /// </summary>
        public override UserClassTypesEnum RequiredUserLevel
        {
            get
            {
                return UserClassTypesEnum.Monitor;
            }
        }

        /// <summary>
        /// Getter of the PopupInformationIDs - TranslationIDs Dictionary.
        /// </summary>
        /// <returns>The Dictionary.</returns>
        public IDictionary<string, string> GetPopupInformationIDsTranslationIDsDictionary()
        {
            // The popup ID and the translation ID are the same string.
            return new Dictionary<string, string>() { { "PopupMessage.ChangeUserFailed", "PopupMessage.ChangeUserFailed" } };
        }

        /// <summary>
        /// Return instance of the managers object.
        /// </summary>
        /// <returns>Instance of the managers object.</returns>
        protected override Managers.Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }

        /// <summary>
        /// Indicate if the command can be executed or not.
        /// </summary>
        /// <param name="parameter">Parameter of the command. In this case is the selected user or null.</param>
        /// <returns>True if the command can be executed. Otherwise, false.</returns>
        protected override bool customCanExecute(object parameter)
        {
            // Reference comparison: choosing the user already logged in disables the command, and
            // a null parameter or one that is not an IUser matches only when there is no current
            // user.
            if (WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser == parameter as IUser)
            {
                return false; // Even if the new user is the same of the current one.
            }

            return true;
        }

        /// <summary>
        /// Executes the passed command.
        /// </summary>
        /// <param name="parameter">Command parameter, the selected user.</param>
        protected override void customExecute(object parameter)
        {
            base.customExecute(parameter);

            // When the running tasks would need a reset, the user is asked first and "No" cancels
            // before anything changes.
            if (!WindowManager.Instance.UIControllerComponent.Managers.UserTaskManager.CanChangeToUserWithoutReset(parameter as IUser))
            {
                if (WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.TaskResetRequest", "Text"), "",
                                                           System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.No)
                {
                    return;
                }

                if (WindowManager.Instance.UIControllerComponent.Managers.UserManager.CanChangeCurrentUserNoPasswordRequired(parameter as IUser))
                {
                    try
                    {
                        // The return to startup is asynchronous, so the user change below can run
                        // before startup has finished.
                        WindowManager.Instance.GoToStartupAsync();
                    }
                    catch(Exception)
                    {
                        // The original exception is replaced and its detail is lost.
                        throw new InvalidOperationException();
                    }
                    if (!WindowManager.Instance.UIControllerComponent.Managers.UserManager.ChangeCurrentUserNoPasswordRequired(parameter as IUser))
                    {
                        if (PopupEvent != null)
                        {
                            PopupEvent(this,
                                       new PopupManagerClientPopupEventArgs
                                       {
                                           InformationLevel = PopupInformationLevels.Warning,
                                           InformationId = "PopupMessage.ChangeUserFailed"
                                       });
                        }
                        return;
                    }
                }
                else
                {
                    try
                    {
                        WindowManager.Instance.GoToStartupAsync();
                    }
                    catch (Exception)
                    {
                        throw new InvalidOperationException();
                    }
                    // The password is asked by the password dialog, whose view model changes the user and
                    // reports a wrong password itself; a closed dialog leaves the current user.
                    if (!WindowManager.Instance.ShowAsDialog(typeof(IEnterPasswordDialogWindow), parameter as IUser))
                    {
                        return;
                    }
                }
            }
            else
            {
                if (WindowManager.Instance.UIControllerComponent.Managers.UserManager.CanChangeCurrentUserNoPasswordRequired(parameter as IUser))
                {
                    if (!WindowManager.Instance.UIControllerComponent.Managers.UserManager.ChangeCurrentUserNoPasswordRequired(parameter as IUser))
                    {
                        if (PopupEvent != null)
                        {
                            PopupEvent(this,
                                       new PopupManagerClientPopupEventArgs
                                           {
                                               InformationLevel = PopupInformationLevels.Warning,
                                               InformationId = "PopupMessage.ChangeUserFailed"
                                           });
                        }

                        return;
                    }
                }
                else
                {
                    if (!WindowManager.Instance.ShowAsDialog(typeof(IEnterPasswordDialogWindow), parameter as IUser))
                    {
                        return;
                    }
                }
            }

            // The user type is saved as the last startup user only after a change that succeeded;
            // every failure path returns before this line.
            WindowManager.Instance.UIControllerComponent.SettingsManager.SetValue(ApplicationConfiguration.SettingsManager.KnownProperties.LastStartupUser, (int)(parameter as IUser).Type);
        }
    }
}
