namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Sensor info of the job model.
    /// </summary>
    public interface ISensorInfoType
    {
    }
}
