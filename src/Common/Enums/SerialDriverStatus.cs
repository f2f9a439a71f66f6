/*
 * Four driver states; Ready is the implicit zero default value.
 */
namespace Common.Enums
{
    public enum SerialDriverStatus
    {
        Ready,
        Not_Ready,
        Not_Installed,
        BusyPorts
    }
}
