namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Tool result filter of the job model.
    /// </summary>
    public interface IToolResultFilterType
    {
    }
}
