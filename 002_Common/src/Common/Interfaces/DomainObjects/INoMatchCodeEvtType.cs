namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// No match code evt of the job model.
    /// </summary>
    public interface INoMatchCodeEvtType
    {
    }
}
