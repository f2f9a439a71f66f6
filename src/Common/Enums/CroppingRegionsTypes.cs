/*
 * Declares two cropping region kinds: Separated is 0 and Packaged is 1.
 */
namespace Common.Enums
{
	public enum CroppingRegionsTypes
	{
		Separated, Packaged
	}
}
