using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Common.Interfaces.Device;
using Managers;
using Managers.DeviceCommunicationInterface.Base;
using UIController.Base;
using UIController.Helpers;

namespace UIController.Commands.Menu.Device
{
    /// <summary>
    /// Concrete class implementing custom replacement of archived device from disk command.
    /// </summary>
    public class ClusterDeviceReplacementCommand : OutOfSessionOrConfigurationSessionCommandNoSimulator
    {
        /// <summary>
        /// Initializes a new instance of the ClusterDeviceReplacementCommand class.
        /// </summary>
        /// <param name="currentDevice">Current user device.</param>
        public ClusterDeviceReplacementCommand(IIVSDevice currentDevice)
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
            return base.customCanExecute(parameter);
        }

        /// <summary>
        /// When overridden in a derived class, executes the specific operations.
        /// </summary>
        /// <param name="parameter">Parameter of the command.</param>
        protected override void customExecute(object parameter)
        {
            // Select package to use and open it in a stream.
            IList <string> filenames = null;            
            // The dialog's result is compared with false, so any other result, including a null
            // one, falls through to reading the file; only the first selected name is used.
            if (WindowManager.Instance.ShowOpenFileDialogBox("Cluster replacement package (*.zip)|*.zip", out filenames, false, null, null, true) == false)
            {
                return;
            }
            
            // The whole package is read into memory before the call, so a missing or locked file
            // throws here, outside the try block below, and is not routed through ManageException.
            var bytes = System.IO.File.ReadAllBytes(filenames.First());
            var stream = new MemoryStream(bytes);

            // Invoke cluster device replacement API call.
            try
            {
                // On any failure the helper reports the exception and the method returns before
                // the success message and the reset, so the device is reset only after a
                // replacement that did not throw.
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.BackupRestoreManager.ClusterDeviceReplacement(stream);                
            }
            catch (Exception e)
            {
                DeviceSelectionHelper.ManageException(e);
                return;
            }

            // Inform the user.
            // We need to use this method to display this undismissiveble informative message because we found too many reasons to avoid use of
            // the StandardWindow facility.
            WindowManager.Instance.ShowMessageBox(
                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.RestoreFromExternalStorageDeviceSuccessfully", "Text"),
                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"));

            // Reset device.
            var action = new Action(() => 
                {
                    // The reset runs with parameter true on a thread-pool thread through the
                    // delegate's BeginInvoke, so this method returns without waiting for it.
                    new ResetCommand(this.CurrentDevice).Execute(true);
                });
            // EndInvoke is never called, so an exception thrown by the reset is not observed here.
            action.BeginInvoke(null, null);
        }

        /// <summary>
        /// Get the execution message.
        /// </summary>
        /// <returns>The execution message.</returns>
        public override string GetExecutionMessage()
        {            
            // This is a translation key for the busy text, not the text itself.
            return "ClusterDeviceReplacementCommand.BusyContent";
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
