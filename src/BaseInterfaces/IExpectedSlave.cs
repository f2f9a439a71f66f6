/*
 * Slave that a cluster expects: its identifier and a settable expected serial number.
 */
namespace BaseInterfaces
{
    public interface IExpectedSlave
    {
        Common.Interfaces.IClusterIdentifier ClusterIdentifier { get; }
        string ExpectedSerialNumber { get; set; }
    }
}
