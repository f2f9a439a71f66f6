/*
 * Runs device discovery through the base command. It is enabled only while discovery polling is
 * switched off and no user device has a session type. The constructor subscribes to the shared
 * polling setting so CanExecuteChanged is raised when its Value changes. Disposal removes that
 * subscription.
 */
using UIController.Base;
using UIController.ViewModels.Popups.UiSettingsViewModel;
using Managers;
using Managers.Commands;

namespace UIController.Commands.Menu.Device
{
    /// <summary>
    /// Command for running the device discovery
    /// </summary>
    public class DiscoveryCommand : DiscoveryCommandBase
    {
        public DiscoveryCommand()
        {
            // The shared setting holds a reference to this handler until it is removed in
            // concreteClassCustomDispose.
            UiSettingsViewModel.Current.IsDiscoveryPollingEnabled.PropertyChanged += IsDiscoveryPollingEnabled_PropertyChanged;
        }

        protected override void customExecute(object parameter)
        {
            base.customExecute(parameter);
        }

        private void IsDiscoveryPollingEnabled_PropertyChanged(object sender, System.ComponentModel.PropertyChangedEventArgs e)
        {
            // Only changes to Value affect the result of customCanExecute.
            if (e.PropertyName == "Value")
            {
                base.fireCanExecuteChangedEvent();
            }
        }

        protected override Managers.Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }

        public override string GetExecutionMessage()
        {
            return "DiscoveryCommand.BusyContent";
        }

        protected override bool customCanExecute(object parameter)
        {       
            // Polling on gives false. Polling off with no UserDevice gives true. Polling off with
            // a UserDevice whose SessionType has a value gives false.
            return UiSettingsViewModel.Current.IsDiscoveryPollingEnabled.Value ? false :
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice == null || 
                !WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.SessionType.HasValue;
        }
        
        protected override void concreteClassCustomDispose()
        {
            UiSettingsViewModel.Current.IsDiscoveryPollingEnabled.PropertyChanged -= IsDiscoveryPollingEnabled_PropertyChanged;
        }
    }
}
