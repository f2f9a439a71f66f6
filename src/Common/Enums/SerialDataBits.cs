/*
 * Data bit counts, each member's value equal to its count.
 */
namespace Common.Enums
{
    public enum SerialDataBits
    {
        DataBits_5 = 5,
        DataBits_6 = 6,
        DataBits_7 = 7,
        DataBits_8 = 8
    }
}
