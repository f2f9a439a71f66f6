/*
 * Lists autolearn outcomes with explicit integer values zero through two.
 */
namespace NetworkServer.Thrift
{
	public enum PpiAutolearnResult
	{
		/// <summary>
		/// Being zero, a default-initialized result reads as Ok even if nothing assigned it.
		/// </summary>
		Ok = 0,
		ExtraImageMissing = 1,
		TextChartNotFound = 2,
	}
}
