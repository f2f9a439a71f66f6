/*
 * Asks the synchronization manager to auto-learn the ppi value and reports the outcome in a
 * translated message box. Only when the result is Ok does it copy the device environment's "ppi"
 * parameter into the environment passed as the command parameter. Base execution runs before the
 * auto-learn, and the command is unavailable while a slave device is current.
 */
using UIController.Base;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using BaseInterfaces;

namespace UIController.Commands.Menu.Device
{
    public class AcquirePPICommand : Managers.Commands.EnvironmentChangeCommand
    {
        public AcquirePPICommand(Common.Interfaces.Device.IIVSDevice currentDevice)
            : base(currentDevice)
        {
        }

        protected override void customExecute(object parameter)
        {
            base.customExecute(parameter);
            var autolearnResult = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.AcquirePPI();
            // Failure and TextChartNotFound return before the copy below. Ok breaks out and
            // continues to the copy, and so does any result this switch does not list.
            switch (autolearnResult)
            {
                case Managers.Enums.PpiAutolearnResultEnum.Failure:
                    WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.AquirePpiFailure"));
                    return;
                case Managers.Enums.PpiAutolearnResultEnum.Ok:
                    WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.AquirePpiSuccess"));
                    break;
                case Managers.Enums.PpiAutolearnResultEnum.TextChartNotFound:
                    WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.AquirePpiTexChartNotFound"));
                    return;
            }

            // The clone is read only for its "ppi" value. The command parameter must be an
            // IEnvironmentType that can be cast to IParamTool<string, object>, with an IParam<int>
            // stored under "ppi".
            IEnvironmentBase deviceEnviromentPpiClone =  WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.GetDeviceEnvironmentClone();
            var environment = parameter as IEnvironmentType;
            (((IParamTool<string, object>)environment)["ppi"] as IParam<int>).Value = (((IParamTool<string, object>)deviceEnviromentPpiClone)["ppi"] as IParam<int>).Value;

        }

        protected override bool customCanExecute(object parameter)
        {
            // Any current slave device disables the command outright, and only without one does
            // the base rule decide.
            if (CurrentSlaveDevice != null)
            {
                return false;
            }
            return base.customCanExecute(parameter);
        }

        protected override Managers.Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }
        protected override void concreteClassCustomDispose()
        {
            
        }
    }
    

}
