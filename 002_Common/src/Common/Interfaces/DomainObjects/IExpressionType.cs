namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Expression of the job model.
    /// </summary>
    public interface IExpressionType
    {
    }
}
