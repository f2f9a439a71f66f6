namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Collection id tool field of the job model.
    /// </summary>
    public interface ICollectionIdToolFieldType
    {
    }
}
