/*
 * Names the two planes as the integers zero and one.
 */
namespace NetworkServer.Thrift
{
	public enum PackTrackPlane
	{
		/// <summary>
		/// Being zero, this is what a default-initialized value holds.
		/// </summary>
		NearPlane = 0,
		FarPlane = 1,
	}
}
