namespace NetworkServer.Thrift
{
	/// <summary>
	/// Zero is also what any unassigned ErrorCode field holds, so NoError doubles as the default.
	/// </summary>
	public enum ErrorCode
	{
		NoError = 0,
	}
}
