namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Hmi config of the job model.
    /// </summary>
    public interface IHmiConfigType
    {
    }
}
