namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Collection q index tool field of the job model.
    /// </summary>
    public interface ICollectionQIndexToolFieldType
    {
    }
}
