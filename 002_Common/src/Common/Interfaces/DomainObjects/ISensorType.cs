namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Sensor of the job model.
    /// </summary>
    public interface ISensorType
    {
    }
}
