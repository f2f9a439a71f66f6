namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Reference to a device of the cluster.
    /// </summary>
    public interface IDeviceReferenceItem
    {
        int RefKey { get; set; }
    }
}
