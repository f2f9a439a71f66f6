namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Tool result of the job model.
    /// </summary>
    public interface IToolResultType
    {
    }
}
