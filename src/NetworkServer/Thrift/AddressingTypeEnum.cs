namespace NetworkServer.Thrift
{
	/// <summary>
	/// No member is named by the code; the number read from the wire is kept as it is.
	/// </summary>
	public enum AddressingTypeEnum
	{
	}
}
