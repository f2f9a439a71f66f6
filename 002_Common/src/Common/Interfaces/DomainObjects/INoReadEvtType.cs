namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// No read evt of the job model.
    /// </summary>
    public interface INoReadEvtType
    {
    }
}
