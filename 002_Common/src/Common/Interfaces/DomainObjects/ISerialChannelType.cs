namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Serial channel of the job model.
    /// </summary>
    public interface ISerialChannelType
    {
    }
}
