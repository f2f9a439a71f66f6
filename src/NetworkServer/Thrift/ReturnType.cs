namespace NetworkServer.Thrift
{
	/// <summary>
	/// Several names stand for one number: the callers use them as synonyms of the same outcome.
	/// </summary>
	public enum ReturnType
	{
		Success = 0,
		success = Success,
		Successful = Success,
		OK = Success,
		NO_ERROR = Success,
		Failure = 1,
		Running = 2,
		Waiting = Running,
		AutoLearnInProcess = Running,
		Finished = 3,
		Completed = Finished,
		AutoLearnFinished = Finished,
		Cancelled = 4,
		AutoLearnCancelled = Cancelled,
		Acquiring = 5,
		NotEnoughMemory = 6,
		OUT_OF_MEMORY = NotEnoughMemory,
		BackupFileChecksumFailure = 7,
		CORRUPTED_FILE = BackupFileChecksumFailure,
		BackupFileModelMismatch = 8,
		INCOMPATIBLE_MODEL = BackupFileModelMismatch,
	}
}
