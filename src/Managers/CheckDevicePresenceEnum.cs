/*
 * Lists the possible outcomes of checking whether a device is present.
 */
using ApplicationDiagnostics;
using Managers.DevicesManager;

namespace Managers
{
	public enum CheckDevicePresenceEnum
	{
		Found,
		AlreadyOpened,
		NotFound,
		UnsupportedBaudrate,
		Failure
	}
}
