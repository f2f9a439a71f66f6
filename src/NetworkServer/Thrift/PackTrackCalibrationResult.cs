/*
 * Lists the calibration outcomes, each pinned to an explicit integer value.
 */
namespace NetworkServer.Thrift
{
	public enum PackTrackCalibrationResult
	{
		/// <summary>
		/// Being zero, this is what a default-initialized result holds.
		/// </summary>
		PatternNotFound = 0,
		PartiallyCalibrated = 1,
		CalibrationCompleted = 2,
		DevicePositionNotSet = 3,
		Failure = 4,
	}
}
