namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Trigger of the job model.
    /// </summary>
    public interface ITriggerType
    {
    }
}
