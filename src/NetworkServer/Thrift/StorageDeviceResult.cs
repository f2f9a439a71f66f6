/*
 * Three storage device states with the fixed numbers 0, 1 and 2.
 */
namespace NetworkServer.Thrift
{
	public enum StorageDeviceResult
	{
		Ok = 0,
		NotOk = 1,
		NotConnected = 2,
	}
}
