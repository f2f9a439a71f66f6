namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Hmi aim of the job model.
    /// </summary>
    public interface IHmiAimType
    {
    }
}
