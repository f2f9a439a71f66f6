namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Passthrough address field of the job model.
    /// </summary>
    public interface IPassthroughAddressFieldType
    {
    }
}
