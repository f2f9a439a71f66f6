/*
 * Port types; Thrift is the only member and the zero value.
 */
namespace Common.Interfaces.Device
{
    public enum PortTypeEnum
    {
        Thrift,
    }
}
