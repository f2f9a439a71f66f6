using Managers;
using Managers.Commands;
using Managers.DeviceCommunicationInterface.Base;
using BaseInterfaces;
using Common.Interfaces.Device;
using UIController.Base;
using UIController.WindowsInterfaces;

namespace UIController.Commands.Menu.Device
{
    /// <summary>
    /// Specialized classfor the Job Settings command.
    /// </summary>
    public class JobSettingsCommand : ConfigurationSessionCommand
    {
        /// <summary>
        /// Initializes a new instance of the JobSettingsCommand class.
        /// </summary>
        /// <param name="currentDevice">Current user device.</param>
        public JobSettingsCommand(IIVSDevice currentDevice)
            : base(currentDevice)
        {
        }

        /// <summary>
        /// Executes the command.
        /// </summary>
        /// <param name="parameter">Eventual command parameter.</param>
        protected override void customExecute(object parameter)
        {
            // The dialog receives a copy of the current job, so edits made in the window do not
            // touch the synchronization manager's job directly.
            var jobAsync = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.GetCurrentSynchronizationManagerJobCopy();

            // The dialog's result is ignored; whatever the window does with the copy is up to the
            // window.
            WindowManager.Instance.ShowAsDialog(typeof(IJobSettingsWindow), jobAsync);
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
        /// Dispose contextual resources.
        /// </summary>
	    protected override void concreteClassCustomDispose()
	    {
	    }
    }
}
