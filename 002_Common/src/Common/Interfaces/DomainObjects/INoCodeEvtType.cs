namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// No code evt of the job model.
    /// </summary>
    public interface INoCodeEvtType
    {
    }
}
