namespace NetworkServer.Thrift
{
	/// <summary>
	/// Numbered like the end modes of the code autolearn dialog, so one casts to the other.
	/// </summary>
	public enum CodeAutolearnEndMode
	{
		Add = 0,
		Replace = 1,
		Discard = 2,
	}
}
