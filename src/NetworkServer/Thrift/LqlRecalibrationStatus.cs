namespace NetworkServer.Thrift
{
	/// <summary>
	/// Numbers are explicit; a default or zeroed value of this enum reads as InProgress.
	/// </summary>
	public enum LqlRecalibrationStatus
	{
		InProgress = 0,
		Finished = 1,
		ErrorOccurred = 2,
	}
}
