/*
 * Sets the bitmap passed as the command parameter as the configuration's offline image through the
 * synchronization manager. It then tells LoadImageCompleted subscribers the outcome, with the
 * bitmap, the Path value and a success flag. Callers must set Path before executing if they want
 * it echoed back. The command is disabled while a slave device is current.
 */
using System;
namespace UIController.Commands
{
    using Common.Enums;
    using Common.Interfaces;
    using Common.Interfaces.Device;
    using Common.Interfaces.DomainObjects;
    using ApplicationDiagnostics;
    using BaseInterfaces;
    using BaseInterfaces.Enums;
    
    using DomainObjects;   
    using UIController.Base;
    using UIController.Helpers;

    using System.Windows.Media.Imaging;

    using Managers;
    using Managers.Commands;
    using Managers.Exceptions;
    using Utilities;


    /// <summary>
    /// Loads an offline image into the current configuration
    /// </summary>
    public class LoadImageCommand : global::Managers.Commands.UserOnDeviceCommand
    {
        /// <summary>
        /// Path is not used to load the image; it is only echoed back in LoadImageCompleted.
        /// </summary>
        private string _path;
        public string Path
        {
            get { return _path; }
            set { _path = value; }
        }
      
        /// <summary>
        /// Each add and remove reads the field and tries a CompareExchange. If another thread
        /// changed the field in between, it retries, so concurrent subscriptions are not lost.
        /// </summary>
        private event Action<BitmapSource, string, bool> _loadImageCompleted = null;
        public event Action<BitmapSource, string, bool> LoadImageCompleted
        {
            add { Action<BitmapSource, string, bool> d = _loadImageCompleted; Action<BitmapSource, string, bool> d2; do { d2 = d; d = System.Threading.Interlocked.CompareExchange(ref _loadImageCompleted, (Action<BitmapSource, string, bool>)Delegate.Combine(d2, value), d); } while (d != d2); }
            remove { Action<BitmapSource, string, bool> d = _loadImageCompleted; Action<BitmapSource, string, bool> d2; do { d2 = d; d = System.Threading.Interlocked.CompareExchange(ref _loadImageCompleted, (Action<BitmapSource, string, bool>)Delegate.Remove(d2, value), d); } while (d != d2); }
        }

        /// <summary>
        /// This method is public, so other code can raise the same completion notification. Each
        /// call passes its three values to every handler on the event's invocation list.
        /// </summary>
        public void SendLoadImageCompleted(BitmapSource img, string path, bool result)
        {
            DelegatesUtilities.InvokeSyncOnInvocationList(_loadImageCompleted, img, path, result);
        }
       
        public LoadImageCommand(Common.Interfaces.Device.IIVSDevice currentDevice)
            : base(currentDevice)
        {

        }

        /// <summary>
        /// The parameter is expected to be a BitmapSource. Any other value is passed on as null.
        /// </summary>
        protected override void customExecute(object parameter)
        {
            try
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.SetConfigurationOfflineImage(parameter as BitmapSource, true);
            }
            catch (Exception exc)
            {
                // The real exception is logged only at Information level. The user is shown a
                // generic LoadImageException instead, and subscribers get a null bitmap with
                // false.
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Information, exc.ToString());
                DeviceSelectionHelper.ManageException(new LoadImageException());
                SendLoadImageCompleted(null, Path, false);
                return;
            }

            // On success the same bitmap is returned with result true.
            SendLoadImageCompleted(parameter as BitmapSource, Path, true);
        }

        protected override bool customCanExecute(object parameter)
        {
            // Loading an offline image is not offered while a slave device is current.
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
            get { return UserClassTypesEnum.Monitor; }
        }

        protected override void concreteClassCustomDispose()
        {
        }
    }
}
