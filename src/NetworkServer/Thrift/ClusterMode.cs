/*
 * Two cluster modes, sent over Thrift as their integer values.
 */
namespace NetworkServer.Thrift
{
	public enum ClusterMode
	{
		Active = 0,
		NonActive = 1,
	}
}
