namespace NetworkServer.Thrift
{
	/// <summary>
	/// These positions are fixed numbers, and an int cast maps by them. Do not renumber them.
	/// </summary>
	public enum DevicePosition
	{
		Bottom = 0,
		Left = 1,
		Right = 2,
		Top = 3,
	}
}
