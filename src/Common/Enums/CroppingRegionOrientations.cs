/*
 * Declares five orientation values for cropping regions, numbered 0 to 4 in declaration order.
 */
namespace Common.Enums
{
    public enum CroppingRegionOrientations
    {
        Zero, First, Vertical, Horizontal, Four
    }
}
