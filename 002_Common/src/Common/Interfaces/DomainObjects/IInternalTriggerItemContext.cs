namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Internal trigger item context of the job model.
    /// </summary>
    public interface IInternalTriggerItemContext
    {
    }
}
