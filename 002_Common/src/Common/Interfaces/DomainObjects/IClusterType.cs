namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Cluster of the job model.
    /// </summary>
    public interface IClusterType
    {
    }
}
