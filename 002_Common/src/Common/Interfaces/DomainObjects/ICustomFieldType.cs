namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Custom field of the job model.
    /// </summary>
    public interface ICustomFieldType
    {
    }
}
