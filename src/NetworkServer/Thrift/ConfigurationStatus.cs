/*
 * Configuration states, exchanged over Thrift as the integers 0 to 4.
 */
namespace NetworkServer.Thrift
{
	public enum ConfigurationStatus
	{
		Online = 0,
		Recording = 1,
		CONFIGURATION_READY = 2,
		OPERATOR_READY = 3,
		EXPERT_READY = 4,
	}
}
