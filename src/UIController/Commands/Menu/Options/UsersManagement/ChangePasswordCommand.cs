using Common.Interfaces.Device;
using BaseInterfaces.Enums;
using UIController.Base;
using UIController.WindowsInterfaces;

namespace UIController.Commands.Menu.Options.UsersManagement
{
    /// <summary>
    /// Command used to change the password.
    /// </summary>
    public class ChangePasswordCommand : Managers.Commands.UserOnDeviceCommand
    {
        /// <summary>
        /// Initializes a new instance of the ChangePasswordCommand class.
        /// </summary>
        /// <param name="currentDevice">Current user device.</param>
        public ChangePasswordCommand(IIVSDevice currentDevice) 
            : base(currentDevice)
        {
        }

        /// <summary>
        /// Indicate if the command can be executed or not.
        /// </summary>
        /// <param name="parameter">Parameter of the command.</param>
        /// <returns>True if the command can be executed. Otherwise, false.</returns>
        protected override bool customCanExecute(object parameter)
        {
            // The command is always disabled, so the dialog below cannot be opened through it.
            return false;
        }

        /// <summary>
        /// Executes the passed command.
        /// </summary>
        /// <param name="parameter">Eventual command parameter.</param>
        protected override void customExecute(object parameter)
        {
            WindowManager.Instance.ShowAsDialog(typeof(IChangePasswordDialogWindow));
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
        /// Returns the required user level to execute a concrete command.
        /// </summary>
        public override UserClassTypesEnum RequiredUserLevel
        {
            get
            {
                // Any logged-in user level is enough, although the command stays disabled anyway.
                return UserClassTypesEnum.Monitor;
            }
        }

        /// <summary>
        /// Dispose contextual resources.
        /// </summary>
        protected override void concreteClassCustomDispose()
        {
        }
    }
}
