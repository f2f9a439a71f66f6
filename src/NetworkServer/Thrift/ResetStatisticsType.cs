/*
 * Declares a single reset-statistics choice, ALL_STATISTICS, with value 0.
 */
namespace NetworkServer.Thrift
{
	public enum ResetStatisticsType
	{
		ALL_STATISTICS = 0,
	}
}
