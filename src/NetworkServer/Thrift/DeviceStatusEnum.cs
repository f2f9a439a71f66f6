namespace NetworkServer.Thrift
{
	/// <summary>
	/// Online is 0, so it is the default value of an unassigned field of this type.
	/// </summary>
	public enum DeviceStatusEnum
	{
		Online = 0,
		Offline = 1,
	}
}
