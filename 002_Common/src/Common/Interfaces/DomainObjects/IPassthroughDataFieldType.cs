namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Passthrough data field of the job model.
    /// </summary>
    public interface IPassthroughDataFieldType
    {
    }
}
