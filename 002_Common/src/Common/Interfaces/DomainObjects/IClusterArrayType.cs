namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Cluster array of the job model.
    /// </summary>
    public interface IClusterArrayType
    {
    }
}
