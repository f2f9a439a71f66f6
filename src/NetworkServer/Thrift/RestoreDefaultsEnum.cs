/*
 * Declares three restore-defaults choices, numbered 0 to 2.
 */
namespace NetworkServer.Thrift
{
	public enum RestoreDefaultsEnum
	{
		DefaultStartUpJobOnly = 0,
		AllDefaults = 1,
		DefaultSystemSettings = 2,
	}
}
