namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Message field with custom text.
    /// </summary>
    public interface ICustomFieldType
    {
    }
}
