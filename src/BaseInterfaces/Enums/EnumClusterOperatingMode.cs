/*
 * Lists the two operating modes a device cluster can run in.
 */
namespace BaseInterfaces.Enums
{
    public enum EnumClusterOperatingMode
    {
        Multidata,
        Synchronized
    }
}
