namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Channel of the job model.
    /// </summary>
    public interface IChannel
    {
    }
}
