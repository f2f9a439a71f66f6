/*
 * Narrows device commands further. After the base checks, a known configuration mode must be
 * Offline and a known monitor mode must be Idle. A null mode does not block. The class also
 * follows the selected slave: while one is selected, its configuration mode is the one tested;
 * when the slave is cleared, the device's mode is used again.
 */
using BaseInterfaces.Enums;
using Common.Interfaces.Device;
using Managers.Devices;

namespace Managers.Commands
{
	public abstract class UserOnDeviceCommand : BaseUserOnDeviceCommand
	{
		protected override bool customCanExecute(object parameter)
		{
			if (!base.customCanExecute(parameter))
			{
				return false;
			}

			if (this.LastDeviceOrSlaveConfigurationMode.HasValue)
			{
				// Inside the HasValue guard, the second condition is always false; only a value
				// other than Offline disables the command.
				if (this.LastDeviceOrSlaveConfigurationMode != ConfigurationModes.Offline || !this.LastDeviceOrSlaveConfigurationMode.HasValue)
				{
					return false;
				}
			}

			// Examples: null passes, Idle passes, and any other monitor mode disables the command.
			if (this.LastDeviceMonitorMode.HasValue)
			{
				// Check for idle monitoring mode
				if (this.LastDeviceMonitorMode != MonitorModes.Idle || !this.LastDeviceMonitorMode.HasValue)
				{
					return false;
				}
			}

			return true;
		}

		/// <summary>
		/// Set only through CurrentSlaveDevice so the cached configuration mode follows the
		/// selection.
		/// </summary>
		private IIVSSlave _currentSlaveDevice;

		protected UserOnDeviceCommand(IIVSDevice currentDevice)
			: base(currentDevice)
		{
			this._managers.SynchronizationManager.UserSlaveDeviceChanged += new System.Action<IIVSSlave>(OnUserSlaveDeviceChanged);
		}

		void OnUserSlaveDeviceChanged(IIVSSlave obj)
		{
			this.CurrentSlaveDevice = obj;

			this.fireCanExecuteChangedEvent();
		}

		protected override void customDispose()
		{
			base.customDispose();
			this._managers.SynchronizationManager.UserSlaveDeviceChanged -= new System.Action<IIVSSlave>(OnUserSlaveDeviceChanged);
		}

		protected IIVSSlave CurrentSlaveDevice
		{
			get
			{
				return this._currentSlaveDevice;
			}
			set
			{
				this._currentSlaveDevice = value;

				if (value != null)
				{
					// The device's configuration-mode event handler in the base class writes this
					// same property, so the most recent event or slave change decides the value
					// tested.
					this.LastDeviceOrSlaveConfigurationMode = (value as IVSSlave).LastDeviceConfigurationMode;
				}
				else if (this.CurrentDevice != null)
				{
					this.LastDeviceOrSlaveConfigurationMode = (this.CurrentDevice as DomainObjects.Devices.IVSDevice).LastDeviceConfigurationMode;
				}
				else
				{
					this.LastDeviceOrSlaveConfigurationMode = null;
				}

			}
		}
	}
}
