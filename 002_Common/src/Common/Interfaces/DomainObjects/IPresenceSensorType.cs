namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Presence sensor of the job model.
    /// </summary>
    public interface IPresenceSensorType
    {
    }
}
