namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Success evt of the job model.
    /// </summary>
    public interface ISuccessEvtType
    {
    }
}
