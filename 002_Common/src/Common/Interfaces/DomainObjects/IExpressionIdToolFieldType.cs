namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Expression id tool field of the job model.
    /// </summary>
    public interface IExpressionIdToolFieldType
    {
    }
}
