namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Multiple read evt of the job model.
    /// </summary>
    public interface IMultipleReadEvtType
    {
    }
}
