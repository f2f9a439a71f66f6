/*
 * Applies the log level named by the command parameter to the logger and saves that level's name
 * as the current-log-level setting.
 */
using System;
using System.Windows.Input;
using ApplicationConfiguration;
using ApplicationDiagnostics;
using UIController.Base;

namespace UIController.Commands.Menu.Options
{
    public class ChangeLogLevelCommand : ICommand
    {
        public void Execute(object parameter)
        {
            // Enum.Parse is case-sensitive here. A non-string parameter becomes null and throws,
            // as does an unknown name, leaving the logger and settings unchanged; ToString then
            // stores the canonical name.
            logLevels logLevel = (logLevels)Enum.Parse(typeof(logLevels), parameter as string);
            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.SetCurrentLogLevel(logLevel);
            WindowManager.Instance.UIControllerComponent.SettingsManager.SetValue(SettingsManager.KnownProperties.CurrentLogLevel, logLevel.ToString());
        }

        public bool CanExecute(object parameter)
        {
            return true;
        }


        public event EventHandler CanExecuteChanged = delegate { };
    }
}
