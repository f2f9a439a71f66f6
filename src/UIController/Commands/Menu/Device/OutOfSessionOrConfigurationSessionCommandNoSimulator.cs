/*
 * Extends the out-of-session-or-configuration-session command with one more rule: a simulator
 * device can never run it, while a null device is left to the base check.
 */
using Common.Interfaces.Device;
using Managers;
using BaseInterfaces.Enums;

namespace UIController.Commands.Menu.Device
{
    public abstract class OutOfSessionOrConfigurationSessionCommandNoSimulator : OutOfSessionOrConfigurationSessionCommand
    {
        public OutOfSessionOrConfigurationSessionCommandNoSimulator(IIVSDevice currentDevice)
            : base(currentDevice)
        {
        }

        protected override bool customCanExecute(object parameter)
        {
            if (CurrentDevice != null && CurrentDevice.IsSimulator)
            { return false; }
            return base.customCanExecute(parameter);
        }
    }
}
