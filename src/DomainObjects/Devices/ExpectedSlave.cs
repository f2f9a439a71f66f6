namespace DomainObjects.Devices
{
    using BaseInterfaces;

    using Common.Interfaces;

    /// <summary>
    /// A slave the master's cluster configuration expects at a cluster address, with the serial
    /// number it expects there.
    /// </summary>
    internal class ExpectedSlave : IExpectedSlave
    {
        public ExpectedSlave(IClusterIdentifier clusterIdentifier, string expectedSerialNumber)
        {
            this.ClusterIdentifier = clusterIdentifier;
            this.ExpectedSerialNumber = expectedSerialNumber;
        }

        public IClusterIdentifier ClusterIdentifier { get; private set; }

        public string ExpectedSerialNumber { get; set; }
    }
}
