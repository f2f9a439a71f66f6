/*
 * Ways a DPM autolearn can end, sent as i32 values 0 to 2.
 */
namespace NetworkServer.Thrift
{
	public enum DPMAutolearnEndMode
	{
		Add = 0,
		Replace = 1,
		Discard = 2,
	}
}
