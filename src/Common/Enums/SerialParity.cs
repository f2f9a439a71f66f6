/*
 * Parity values; explicit numbers put Odd at 1 and Even at 2.
 */
namespace Common.Enums
{
    public enum SerialParity
    {
        ParityNone = 0,
        ParityEven = 2,
        ParityOdd = 1
    }
}
