/*
 * Switches the UI language to the culture named by the command parameter and saves that culture's
 * normalized name as the current-culture setting.
 */
using System;
using System.Globalization;
using System.Windows.Input;
using ApplicationConfiguration;
using UIController.Base;

namespace UIController.Commands.Menu.Options
{
    public class ChangeLanguageCommand : ICommand
    {
        #region ICommand Members

        public void Execute(object parameter)
        {
            // The parameter must be non-null and name a culture known to .NET, otherwise an
            // exception is thrown before anything changes. The stored value is the culture's Name,
            // so "en-us" is saved as "en-US".
            WindowManager.Instance.UIControllerComponent.LanguagesManager.SetCurrentLanguage(CultureInfo.GetCultureInfo(parameter.ToString()));
            WindowManager.Instance.UIControllerComponent.SettingsManager.SetValue(SettingsManager.KnownProperties.CurrentCulture, CultureInfo.GetCultureInfo(parameter.ToString()).Name);
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }
        public event EventHandler CanExecuteChanged = delegate { };
        #endregion
    }
}
