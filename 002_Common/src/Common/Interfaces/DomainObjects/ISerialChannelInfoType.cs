namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Serial channel info of the job model.
    /// </summary>
    public interface ISerialChannelInfoType
    {
    }
}
