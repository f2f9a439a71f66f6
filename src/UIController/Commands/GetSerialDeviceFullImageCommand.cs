/*
 * Asks the synchronization manager for the full image of a recipe type given as the command
 * parameter. A parameter that is not an IImageAcquisitionRecipeType is cast to null and still
 * passed on. Only ManagersException is caught and reported; other exceptions leave customExecute.
 * The command is refused while a slave device is current.
 */
namespace UIController.Commands
{
    using BaseInterfaces.Enums;
    
    using Common.Enums;
    using Common.Interfaces;
    using Common.Interfaces.Device;
    using Common.Interfaces.DomainObjects;
    using DomainObjects;   
    using UIController.Base;
    using UIController.Helpers;

    using Managers;
    using Managers.Commands;
    using Managers.Exceptions;
 
    /// <summary>
    /// Requests the full image from the device
    /// </summary>
    public class GetSerialDeviceFullImageCommand : global::Managers.Commands.UserOnDeviceCommand
    {
       
        public GetSerialDeviceFullImageCommand(Common.Interfaces.Device.IIVSDevice currentDevice)
            : base(currentDevice)
        {

        }

        protected override void customExecute(object parameter)
        {
            // A null or wrong-typed parameter yields null here, and null is what GetFullImage
            // receives.
            IImageAcquisitionRecipeType imageType = parameter as IImageAcquisitionRecipeType;

            try
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.GetFullImage(imageType);
            }
            catch (ManagersException exc)
            {
                // Reported through the helper; the command returns normally.
                DeviceSelectionHelper.ManageException(exc);
                return;
            }


        }

        protected override bool customCanExecute(object parameter)
        {
            // Checked before the base rules, so a current slave device always disables the
            // command.
            if (CurrentSlaveDevice != null)
                return false;

            return base.customCanExecute(parameter);
        }
     
        protected override global::Managers.Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }

        public override UserClassTypesEnum RequiredUserLevel
        {
            // Monitor level is enough to run this command.
            get { return UserClassTypesEnum.Monitor; }
        }

        protected override void concreteClassCustomDispose()
        {
        }
    }
}
