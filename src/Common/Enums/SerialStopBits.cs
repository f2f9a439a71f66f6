/*
 * Stop bit options; 1.5 is encoded as 3 because enum values are integral.
 */
namespace Common.Enums
{
    public enum SerialStopBits
    {
        StopBits_1 = 1,
        StopBits_2 = 2,
        StopBits_1_5 = 3
    }
}
