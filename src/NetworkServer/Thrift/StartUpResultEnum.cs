/*
 * Three start-up outcomes with the fixed numbers 0, 1 and 2.
 */
namespace NetworkServer.Thrift
{
	public enum StartUpResultEnum
	{
		Passed = 0,
		PassedWithOpenWarnings = 1,
		Failed = 2,
	}
}
