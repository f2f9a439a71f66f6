namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Timeout evt of the job model.
    /// </summary>
    public interface ITimeoutEvtType
    {
    }
}
