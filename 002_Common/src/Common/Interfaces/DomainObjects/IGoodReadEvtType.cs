namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Good read evt of the job model.
    /// </summary>
    public interface IGoodReadEvtType
    {
    }
}
