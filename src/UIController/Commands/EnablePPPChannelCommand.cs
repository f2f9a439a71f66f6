/*
 * Starts the serial connection selected in a DeviceJobSelectionViewModel and reports through the
 * view model whether it is running. If the selected connection already has an online device,
 * nothing is stopped or started. Otherwise, while holding the named "SerialMutex" shared with
 * ConnectToSerialDeviceOnPPPCommand, every other started connection is stopped, and then the
 * selected one is started. The view model's serial list is refreshed after each attempt, and a
 * port that ends up not started without an exception also gets a translated message box.
 */
using System;
using System.Threading;
using System.Windows;

namespace UIController.Commands
{
    using BaseInterfaces;
    using Common.Enums;

    using DomainObjects;
    using UIController.Base;
    using UIController.ViewModels.DeviceJobSelection;

    using Managers;
    using Managers.Commands;
    using BaseInterfaces.Enums;

    using Utilities;
    using ApplicationDiagnostics;
    using UIController.Helpers;


   
    /// <summary>
    /// Opens a serial interface to remote command the device
    /// </summary>
    public class EnablePPPChannelCommand : BaseUserCommand
    {
       
        private Mutex _mutex;
        /// <summary>
        /// Supplies SerialDeviceSelectedItem and receives RefreshSerials and
        /// SendEventPPPChannelEnabled calls.
        /// </summary>
        private DeviceJobSelectionViewModel _vm;

        public EnablePPPChannelCommand(DeviceJobSelectionViewModel vm)
        {
            _vm = vm;
            bool created;
            // Same system-wide name as in ConnectToSerialDeviceOnPPPCommand, so both commands
            // contend for one lock.
            _mutex = new Mutex(false, "SerialMutex", out created);
        }

       
        protected override void concreteClassCustomDispose()
        {
        }

        public override UserClassTypesEnum RequiredUserLevel
        {
            get { return UserClassTypesEnum.InstallerBasic; }
        }

        protected override global::Managers.Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }

        protected override bool customCanExecute(object parameter)
        {
            // A non-IUser parameter casts to null, so the command is also refused while
            // CurrentUser is null.
            if (WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser == (parameter as IUser))
                return false;

            return base.customCanExecute(parameter);
        }

        protected override void customExecute(object parameter)
        {
            // The base execution runs before the selection is read.
            base.customExecute(parameter);
            ISerialPortConnection serialEntry = _vm.SerialDeviceSelectedItem as ISerialPortConnection;
            if (serialEntry == null)
            {
                // A missing or non-serial selection is reported as not enabled, with a null entry.
                _vm.SendEventPPPChannelEnabled(serialEntry, false);
                return;
            }

            //if the serial was already connected to a device, we don't need to do anything...
            if (serialEntry.OnlineDevice == null)
            {
                //...otherwise we stop all serials
                if (_mutex.WaitOne())
                {
                    try
                    {
                        foreach (var serial in WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.SerialPortConnections)
                        {
                            if (serial != serialEntry && serial.IsStarted)
                            {
                                try
                                {
                                    serial.IsStarted = false;
                                }
                                catch (Exception exc)
                                {
                                    DeviceSelectionHelper.ManageException(exc);
                                    _vm.RefreshSerials();
                                    _vm.SendEventPPPChannelEnabled(serialEntry, false);
                                    // The return inside try still runs finally, releasing the
                                    // mutex; the view is refreshed so it shows ports already
                                    // stopped.
                                    return;
                                }
                            }
                        }
                    }
                    finally
                    {
                        // Released before the selected port is started, so the start itself runs
                        // outside the lock.
                        _mutex.ReleaseMutex();
                    }
                }

                try
                {
                    //and try to connect to our serial device
                    serialEntry.IsStarted = true;
                }
                catch (Exception exc)
                {
                    DeviceSelectionHelper.ManageException(exc);
                    _vm.RefreshSerials();
                    _vm.SendEventPPPChannelEnabled(serialEntry, false);
                    return;
                }
            }
            // Refreshed both when the port was already online and after a start that did not
            // throw.
            _vm.RefreshSerials();
            

            // For an already online entry this check alone decides the outcome.
            if (serialEntry.IsStarted)
            {
                _vm.SendEventPPPChannelEnabled(serialEntry, true);

                return;
            }

            // The translated failure text is formatted with CommonApplicationDataFolder as its
            // first argument.
            WindowManager.Instance.ShowMessageBox(string.Format(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.SerialPortPPPConnectionFailure", "Text", "PPP Connection Failure"), WindowManager.Instance.UIControllerComponent.VersionManager.CommonApplicationDataFolder),
                                                                         WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text", ""), MessageBoxButton.OK);



            // Reported after the modal message box, which is shown with OK only.
            _vm.SendEventPPPChannelEnabled(serialEntry, false);
        }


        
    }
}
