namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Code filter of the job model.
    /// </summary>
    public interface ICodeFilterType
    {
    }
}
