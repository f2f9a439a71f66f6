/*
 * Opens the escape sequences popup as a dialog. It passes the popup the object returned by the
 * synchronization manager's GetCurrentSynchronizationManagerJobCopy. The base
 * configuration-session command governs availability, and InstallerBasic is the required user
 * level.
 */
using UIController.WindowsInterfaces;
using UIController.Base;
using Managers;

namespace UIController.Commands.Menu.Device
{
    /// <summary>
    /// Command for showing the escape sequences window
    /// </summary>
    public class EscapeSequensesCommand : ConfigurationSessionCommand
    {
        public EscapeSequensesCommand(Common.Interfaces.Device.IIVSDevice currentDevice)
            : base(currentDevice)
        {
        }

        protected override void customExecute(object parameter)
        {
            var copy = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.GetCurrentSynchronizationManagerJobCopy();
            WindowManager.Instance.ShowAsDialog(typeof(IEscapeSequencesPopup), copy);
        }

        protected override Managers.Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }

        protected override void concreteClassCustomDispose()
        {
        }

        public override BaseInterfaces.Enums.UserClassTypesEnum RequiredUserLevel
        {
            get { return BaseInterfaces.Enums.UserClassTypesEnum.InstallerBasic; }
        }
    }
}
