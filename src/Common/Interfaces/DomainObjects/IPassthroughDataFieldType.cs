namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Pass-through data field.
    /// </summary>
    public interface IPassthroughDataFieldType
    {
    }
}
