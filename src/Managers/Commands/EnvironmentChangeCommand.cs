/*
 * Keeps every session, device-mode and device check of OutOfSessionOrConfigurationSessionCommand,
 * but overrides the required user level with Monitor.
 */
using BaseInterfaces.Enums;
using Common.Interfaces.Device;

namespace Managers.Commands
{
    public abstract class EnvironmentChangeCommand : OutOfSessionOrConfigurationSessionCommand
    {
        protected EnvironmentChangeCommand(IIVSDevice currentDevice) : base(currentDevice)
        {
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
