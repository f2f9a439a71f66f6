/*
 * Opens the custom parameters popup on a copy of the synchronization manager's current job, as a
 * configuration-session command for the device.
 */
using UIController.Base;
using System;

namespace UIController.Commands.Menu.Device
{
    class CustomParametersCommand : Managers.ConfigurationSessionCommand
    {
        public CustomParametersCommand(Common.Interfaces.Device.IIVSDevice currentDevice)
            : base(currentDevice)
        {
        }

        protected override Managers.Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }

        protected override void customExecute(object parameter)
        {

            try
            {
                // Takes a copy of the synchronization manager's current job and hands it to the
                // custom parameters popup as its editing context.
                Managers.IDomainObjectEditingInfo<BaseInterfaces.IJobBase> jobEditing = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.GetCurrentSynchronizationManagerJobCopy();
                WindowManager.Instance.ShowAsDialog(typeof(UIController.WindowsInterfaces.ICustomParametersPopup), jobEditing);
            }
            catch (Exception exc)
            {
                // Any exception, whether from taking the job copy or from opening the dialog, is
                // logged as an error. The user then sees one fixed translated message, whose
                // fallback text is empty.
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, exc.ToString());
                WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.RamImagesBufferInsufficientMemorySaving", "Text", ""));
            }
        }

        protected override void concreteClassCustomDispose()
        {
        }
    }
}
