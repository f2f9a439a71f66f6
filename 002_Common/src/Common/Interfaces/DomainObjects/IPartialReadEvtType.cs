namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Partial read evt of the job model.
    /// </summary>
    public interface IPartialReadEvtType
    {
    }
}
