namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Hmi autolearn of the job model.
    /// </summary>
    public interface IHmiAutolearnType
    {
    }
}
