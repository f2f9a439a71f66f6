namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Hmi test mode of the job model.
    /// </summary>
    public interface IHmiTestModeType
    {
    }
}
