using DomainObjects.Devices;
using Common.Interfaces.Device;
using BaseInterfaces.Enums;

namespace Managers.Commands
{
	public abstract class LiquidLensRecalibrationCommandBase : OutOfSessionOrConfigurationSessionCommand
	{
		protected LiquidLensRecalibrationCommandBase(IIVSDevice currentDevice)
			: base(currentDevice)
		{

		}

		/// <summary>
		/// The device-specific checks apply only when a device exists; without one the base rules
		/// disable the command anyway.
		/// </summary>
		protected override bool customCanExecute(object parameter)
		{
			if (this.CurrentDevice != null)
			{
				if (this.CurrentDevice.IsSimulator)
				{
					// We only support liquid lenses recalibration on a real device
					return false;
				}

				if ((this.CurrentDevice as IVSDevice).HardwareInformation.LensType != EnumLensType.AutomatedAdjust)
				{
					// We support that feature only on liquid lenses
					return false;
				}

				// Check if the current device has the new liquid lenes API
				if(!((this.CurrentDevice as IVSDevice).CommunicationInterface as ILqlRecalibrationAPI).HasLiquidLensRecalibrationAPI)
				{
					return false;
				}
			}

			return base.customCanExecute(parameter);
		}

		public override UserClassTypesEnum RequiredUserLevel
		{
			get
			{
				return UserClassTypesEnum.Monitor;
			}
		}
	}
}
