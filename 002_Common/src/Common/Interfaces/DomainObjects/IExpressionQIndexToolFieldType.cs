namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Expression q index tool field of the job model.
    /// </summary>
    public interface IExpressionQIndexToolFieldType
    {
    }
}
