/*
 * Cluster roles; the i32 numbers below are what cross the wire.
 */
namespace NetworkServer.Thrift
{
	public enum ClusterRoleEnum
	{
		Single = 0,
		Master = 1,
		Slave = 2,
		Auto = 3,
	}
}
