/*
 * Opens the serial connection described by a ConnectToData parameter and reports the outcome only
 * through the ConnectToSerialDevice event. On success the event carries the connection; on failure
 * it carries null and a ConnectToDataResult. customExecute asks SerialPortConnectionManager for
 * the port, offering every SerialBaudRate value in descending order, and rejects a port already
 * bound to an online device. Holding the named "SerialMutex", it then stops every other started
 * connection and afterwards starts this one. EnablePPPChannelCommand creates a mutex with the same
 * name, so the stop loops of both commands exclude each other.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace UIController.Commands
{
    using BaseInterfaces;
    using BaseInterfaces.Enums;
    using Common.Enums;
    using Common.Interfaces;
    using Common.Interfaces.Device;

    using DomainObjects;
    using UIController.Base;
    using UIController.Helpers;

    using Managers;
    using Managers.Commands;

    using Utilities;
    using ApplicationDiagnostics;

   
    /// <summary>
    /// Opens a serial interface to remote command the device
    /// </summary>
    public class ConnectToSerialDeviceOnPPPCommand : BaseUserCommand
    {
        /// <summary>
        /// Named system mutex; any Mutex opened under "SerialMutex" refers to the same lock, even
        /// in another process.
        /// </summary>
        private Mutex _mutex;
        
        /// <summary>
        /// Backing delegate for ConnectToSerialDevice; results are raised on it through
        /// DelegatesUtilities.InvokeSyncOnInvocationList.
        /// </summary>
        private event Action<ISerialPortConnection, ConnectToDataResult> _connectToSerialDevice = null;
        public event Action<ISerialPortConnection, ConnectToDataResult> ConnectToSerialDevice
        {
            // The loop builds the combined delegate from a snapshot and stores it only if the
            // field still holds that snapshot, retrying otherwise, so concurrent subscribe and
            // unsubscribe calls are not lost.
            add { Action<ISerialPortConnection, ConnectToDataResult> d = _connectToSerialDevice; Action<ISerialPortConnection, ConnectToDataResult> d2; do { d2 = d; d = System.Threading.Interlocked.CompareExchange(ref _connectToSerialDevice, (Action<ISerialPortConnection, ConnectToDataResult>)Delegate.Combine(d2, value), d); } while (d != d2); }
            remove { Action<ISerialPortConnection, ConnectToDataResult> d = _connectToSerialDevice; Action<ISerialPortConnection, ConnectToDataResult> d2; do { d2 = d; d = System.Threading.Interlocked.CompareExchange(ref _connectToSerialDevice, (Action<ISerialPortConnection, ConnectToDataResult>)Delegate.Remove(d2, value), d); } while (d != d2); }
        }
        
        public ConnectToSerialDeviceOnPPPCommand()
        {
            bool created;
            // Not initially owned; whether this call created the mutex or opened an existing one
            // is not used.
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
            // A parameter that is not an IUser casts to null, so the command is also refused while
            // CurrentUser is null.
            if (WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser == (parameter as IUser))
                return false;

            // Only available while no user device is selected.
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice != null)
                return false;
            
            return base.customCanExecute(parameter);
        }

        protected override void customExecute(object parameter)
        {

            ConnectToData connectToData = parameter as ConnectToData;
            // Any parameter other than ConnectToData is reported as WrongParameters without
            // touching a port.
            if (connectToData == null)
            {
                DelegatesUtilities.InvokeSyncOnInvocationList(_connectToSerialDevice, null, ConnectToDataResult.WrongParameters);
                return;
            }            

            string portName = connectToData.portName;
            SerialBaudRate maxbaudrate = connectToData.maxbaudarate;
            SerialDataBits databits = connectToData.databits;
            SerialStopBits stopbits = connectToData.stopbits;
            SerialParity parity = connectToData.parity;


            // Probe list holding every SerialBaudRate value, regardless of the requested
            // maxbaudarate.
            List<SerialBaudRate> baudRates = new List<SerialBaudRate>();
            // Get all possible baud rates
            
            foreach (SerialBaudRate r in Enum.GetValues(typeof(SerialBaudRate)))
                baudRates.Add(r);

            baudRates.Sort();
            // Sort then Reverse orders by underlying enum value, highest first; enum values 1, 3,
            // 2 end up as 3, 2, 1.
            baudRates.Reverse();


            global::Managers.CheckDevicePresenceEnum cpe;
            // cpe explains why no connection came back when the result is null.
            ISerialPortConnection serialDevice = WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.GetSerialPortConnection(portName, parity, stopbits, databits, baudRates, out cpe);

            if (serialDevice == null)
            {
                // Each known cpe value maps to a result; a value outside these four raises no
                // event before the return.
                switch (cpe)
                {
                    case CheckDevicePresenceEnum.AlreadyOpened:
                        DelegatesUtilities.InvokeSyncOnInvocationList(_connectToSerialDevice, null, ConnectToDataResult.PortAlreadyOpen);
                        break;
                    case CheckDevicePresenceEnum.Failure:
                        DelegatesUtilities.InvokeSyncOnInvocationList(_connectToSerialDevice, null, ConnectToDataResult.Failure);
                        break;
                    case CheckDevicePresenceEnum.NotFound:
                        DelegatesUtilities.InvokeSyncOnInvocationList(_connectToSerialDevice, null, ConnectToDataResult.NoDevice);
                        break;
                    case CheckDevicePresenceEnum.UnsupportedBaudrate:
                        DelegatesUtilities.InvokeSyncOnInvocationList(_connectToSerialDevice, null, ConnectToDataResult.WrongParameters);
                        break;
                }

                return;
            }

            // A port already serving a connected device is not restarted.
            if (serialDevice.OnlineDevice != null)
            {
                DelegatesUtilities.InvokeSyncOnInvocationList(_connectToSerialDevice, null, ConnectToDataResult.DeviceAlreadyConnected);
                return;
            }

            // The requested maximum rate is set before the port is started below.
            serialDevice.MaxBaudRate = maxbaudrate;

            // WaitOne without a timeout blocks until the mutex is owned.
            if (_mutex.WaitOne())
            {
                try
                {
                    foreach (var serial in WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.SerialPortConnections)
                    {
                        // Only other ports are stopped; the chosen one keeps its current state
                        // here.
                        if (serial != serialDevice && serial.IsStarted)
                        {
                            try
                            {
                                serial.IsStarted = false;
                            }
                            catch (Exception exc)
                            {
                                DeviceSelectionHelper.ManageException(exc);
                                DelegatesUtilities.InvokeSyncOnInvocationList(_connectToSerialDevice, null, ConnectToDataResult.Failure);
                                // Returning from inside try still runs finally, so the mutex is
                                // released; ports stopped earlier in the loop stay stopped.
                                return;
                            }
                        }
                    }
                }
                finally
                {
                    _mutex.ReleaseMutex();
                }
            }

            try
            {
                // Starting happens after the mutex is released.
                serialDevice.IsStarted = true;
            }
            catch (Exception exc)
            {
                DeviceSelectionHelper.ManageException(exc);
                DelegatesUtilities.InvokeSyncOnInvocationList(_connectToSerialDevice, null, ConnectToDataResult.Failure);
                return;
            }

            
            // Read back after the setter; a port that did not start without throwing is reported
            // as Failure below.
            if (serialDevice.IsStarted)
            {
                // Success is the only result that carries the connection object.
                DelegatesUtilities.InvokeSyncOnInvocationList(_connectToSerialDevice, serialDevice, ConnectToDataResult.Success);
                return;
            }

            DelegatesUtilities.InvokeSyncOnInvocationList(_connectToSerialDevice, null, ConnectToDataResult.Failure);
        }       
    }
}
