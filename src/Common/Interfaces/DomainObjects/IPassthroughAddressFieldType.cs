namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Pass-through address field.
    /// </summary>
    public interface IPassthroughAddressFieldType
    {
    }
}
