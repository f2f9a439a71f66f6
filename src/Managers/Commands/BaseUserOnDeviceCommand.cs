/*
 * Adds device-based gating to user-level commands. The current device is set at construction and
 * replaced whenever SynchronizationManager raises UserDeviceChanged. While a device is held, this
 * class listens to its configuration and monitor session-mode events and caches the last modes for
 * subclasses to test in customCanExecute. Every device or mode change re-raises CanExecuteChanged.
 */
using BaseInterfaces.Enums;
using Common.Interfaces.Device;
using DomainObjects.Devices;
using System;

namespace Managers.Commands
{
	public abstract class BaseUserOnDeviceCommand : BaseUserCommand
	{
		private IIVSDevice _currentDevice;

		protected BaseUserOnDeviceCommand(IIVSDevice currentDevice)
		{
			// Goes through the property so the device's mode events are subscribed and the cached
			// modes are seeded.
			this.CurrentDevice = currentDevice;
			this._managers.SynchronizationManager.UserDeviceChanged += new Action<IIVSDevice>(OnUserDeviceChanged);
		}

		void OnUserDeviceChanged(IIVSDevice m)
		{
			this.CurrentDevice = m;

			this.fireCanExecuteChangedEvent();
		}

		/// <summary>
		/// Base checks (user level and no command running) come first. After them, the command also
		/// needs a selected device whose startup did not fail.
		/// </summary>
		protected override bool customCanExecute(object parameter)
		{
			if (!base.customCanExecute(parameter))
			{
				return false;
			}

			if (this.CurrentDevice == null)
			{
				return false;
			}

			// In case we have off line and devices with mismatched firmware version, it is not possible to work with devices
			if (this.CurrentDevice.StartUpResult == enumStartUpResult.StartUpFailed)
			{
				return false;
			}

			return true;
		}

		protected override void customDispose()
		{
			base.customDispose();

			this._managers.SynchronizationManager.UserDeviceChanged -= new Action<IIVSDevice>(OnUserDeviceChanged);

			// Assigning through the property unsubscribes from the old device's events; clearing
			// the field directly would leave those handlers attached.
			this.CurrentDevice = null;
		}

		void OnDeviceMonitorSessionModeChanged(MonitorModes? obj)
		{
			this.LastDeviceMonitorMode = obj;

			// Update Can Execute
			this.fireCanExecuteChangedEvent();
		}

		protected void OnDeviceOrSlaveConfigurationSessionModeChanged(ConfigurationModes? obj)
		{
			this.LastDeviceOrSlaveConfigurationMode = obj;

			// Update Can Execute
			this.fireCanExecuteChangedEvent();
		}

		protected IIVSDevice CurrentDevice
		{
			get
			{
				return this._currentDevice;
			}
			// Old handlers are removed before the new ones are added. Reassigning the same device
			// therefore leaves exactly one subscription of each kind.
			set
			{
				// Remove the monitor mode changed
				if (this._currentDevice != null)
				{
					(this._currentDevice as IVSDevice).ConfigurationSessionModeChanged -= new Action<ConfigurationModes?>(this.OnDeviceOrSlaveConfigurationSessionModeChanged);
					(this._currentDevice as IVSDevice).DeviceMonitorSessionModeChanged -= new Action<MonitorModes?>(OnDeviceMonitorSessionModeChanged);
				}

				this._currentDevice = value;

				if (value != null)
				{
					// Seeded from the device's last known modes so that customCanExecute is
					// correct before any mode-change event arrives.
					this.LastDeviceOrSlaveConfigurationMode = (this.CurrentDevice as IVSDevice).LastDeviceConfigurationMode;
					this.LastDeviceMonitorMode = (this.CurrentDevice as IVSDevice).LastDeviceMonitorMode;

					(this._currentDevice as IVSDevice).ConfigurationSessionModeChanged += new Action<ConfigurationModes?>(this.OnDeviceOrSlaveConfigurationSessionModeChanged);

					(this._currentDevice as IVSDevice).DeviceMonitorSessionModeChanged += new Action<MonitorModes?>(OnDeviceMonitorSessionModeChanged);

				}
			}
		}

		protected ConfigurationModes? LastDeviceOrSlaveConfigurationMode { get; set; }

		protected MonitorModes? LastDeviceMonitorMode { get; set; }
	}
}
