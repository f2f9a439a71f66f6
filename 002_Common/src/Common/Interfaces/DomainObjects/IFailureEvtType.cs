namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Failure evt of the job model.
    /// </summary>
    public interface IFailureEvtType
    {
    }
}
